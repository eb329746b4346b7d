// Stands in for Unity's AsyncOperation: here every operation is already finished when returned.
namespace UnityEngine
{
    public class AsyncOperation
    {
        public bool isDone { get { return true; } }
    }
}
