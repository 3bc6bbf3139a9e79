/*
 * Contract for running a long task, reporting its progress and checking whether it is busy.
 */
using Xamarin.Forms;

namespace App.Portable.Utils
{
    public interface LongTaskMethod
    {
        void reportProgess(LongTaskProgress p);
        void runTask(LongTask task);
        bool isBusy();
    }
}
