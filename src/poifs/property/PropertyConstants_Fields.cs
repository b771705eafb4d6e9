namespace ValdeTra.poifs.property {
    /**
     * Constants for the org.apache.pod.poifs.properties package
     */
    internal struct PropertyConstants_Fields {
        /**
         * offset within the property data of the type byte
         */

        internal const int PROPERTY_TYPE_OFFSET = 66;

        /**
         * directory (storage) type
         */

        internal const byte DIRECTORY_TYPE = ( byte ) 1;

        /**
         * document (stream) type
         */

        internal const byte DOCUMENT_TYPE = ( byte ) 2;

        /**
         * root type
         */

        internal const byte ROOT_TYPE = ( byte ) 5;
    }
}
