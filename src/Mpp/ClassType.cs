namespace ValdeTra.Mpp
{
    /// <summary>
    /// NONE is -1, so TASK is 0 and RESOURCE is 1.
    /// </summary>
    public enum ClassType
    {
        /**
     * No field class.
     */
        NONE = -1,

        /**
         * Field for task.
         */
        TASK,

        /**
         * Field for resource.
         */
        RESOURCE,

        /**
         * Field for resource assignment.
         */
        RESOURCE_ASSIGMENT_CLASS

    };
}
