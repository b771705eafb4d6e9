namespace ValdeTra.poifs.eventfilesystem {
    using ValdeTra.Support;
    using ValdeTra.Support.Collections;

    using ValdeTra.poifs.filesystem;
	
	
    /**
     * This interface should be implemented by any class which wishes to be
     * notified when a POIFS Document is read from the filesystem.
     */

    internal interface POIFSReaderListener
    {
        /**
         * Tells this POIFSReaderListener that a POIFSDocument has been
         *  read.
         *
         * @param event a POIFSReaderEvent containing a document name
         *              and the POIFSDocument requested
         */

        void processPOIFSReaderEvent(POIFSReaderEvent event_Renamed);
    }

}
