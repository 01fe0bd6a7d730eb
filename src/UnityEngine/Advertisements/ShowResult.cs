/*
 * Three show outcomes with no explicit values: Failed 0, Skipped 1, Finished 2.
 */
namespace UnityEngine.Advertisements {
    public enum ShowResult {
        Failed, Skipped, Finished
    }
}
