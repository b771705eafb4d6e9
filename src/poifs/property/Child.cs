namespace ValdeTra.poifs.property {
    using ValdeTra.Support;
    using ValdeTra.Support.Collections;

    /**
     * This is the Child interface, for Property objects that have
     *  siblings
     */

    internal interface Child
    {
        /**
         * Get the next Child (one of the sibling Property objects)
         *
         * @return the next sibling property
         */

        Child NextChild { get; set;}

        /**
         * Get the previous Child (one of the sibling Property objects)
         *
         * @return the previous sibling property
         */

        Child PreviousChild { get; set; }
	
    }
	
}
