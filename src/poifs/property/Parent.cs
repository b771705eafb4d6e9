namespace ValdeTra.poifs.property {
    using System.Collections;

    using ValdeTra.Support;
    using ValdeTra.Support.Collections;


    /**
     * This is the Parent interface, used by those Property
     * implementations which can have child properties
     */

    internal interface Parent : Child
    {
        /**
         * Get an iterator over the children of this Parent; all elements are
         * instances of Property.
         *
         * @return Iterator of children; may refer to an empty collection, but
         *         will never be null
         */

        System.Collections.Generic.IEnumerator<object> Children {
            // Never null, but may be empty; every element is a Property.
            get;
        }

        /**
         * Set child
         *
         * @param the child property to set
         *
         * @exception IOException if adding the property would result in a
         *            circular reference
         */

        void addChild(Property property);

        /**
         * Set child
         *
         * @param the child property to set
         *
         * @exception IOException if adding the property would result in a
         *            circular reference
         */

        Child PreviousChild {
            // Write-only redeclaration of the Child sibling link.
            set;
        }

        /**
         * Set child
         *
         * @param the child property to set
         *
         * @exception IOException if adding the property would result in a
         *            circular reference
         */

        Child NextChild {
            // Write-only redeclaration of the Child sibling link.
            set;
        }
    }
}
