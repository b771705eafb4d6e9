/*
 * Owns one filter engine for tasks and one for resources, both created once. A field type counts
 * as filtered when either engine returns a list for it.
 */
namespace ValdeTra.Mpp
{
    public class TreeFilterInstances
    {
        public TreeFilterInstances()
        {
            TaskInstance = new TreeFilterEngine();
            ResourceInstance = new TreeFilterEngine();
        }

        public TreeFilterEngine TaskInstance { get; }

        public TreeFilterEngine ResourceInstance { get; }

        public bool IsFilterOn(int fieldType)
        {
            return TaskInstance.GetList(fieldType) != null || ResourceInstance.GetList(fieldType) != null;
        }
    }
}
