namespace ValdeTra.poifs.filesystem {
    using ValdeTra.Support;
    using ValdeTra.Support.Collections;
	
    /**
     * This interface should be implemented by any class which wishes to be
     * writen as an Holer file.
     */

    public interface POIFSWriterListener
    {
        /**
         * Tells this POIFSWriterListener that a document is available for
         *  writing.
         *
         * @param an Event containing an output stream that is to be filled
         */

        void processPOIFSWriterEvent(POIFSWriterEvent event_Renamed);
    }

}
