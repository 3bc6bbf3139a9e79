/*
 * Runs a LongTaskMethod's runTask on a worker thread and relays its progress to the method's
 * reportProgess callback using the command constants below. A start message is sent first, then
 * either the method's own reports followed by a finished command, or a cancelled or failed command
 * if runTask throws.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace App.Portable.Utils
{
	public class LongTask
	{
		public const string CMD_TASK_FINISHED = "taskFinished";
		public const string CMD_TASK_SUCCEED = "taskSucceed";
		public const string CMD_TASK_CANCELLED = "taskCancelled";
		public const string CMD_TASK_FAILED = "taskFailed";
		public const string CMD_SHOW_MESSAGE = "showMessage";
		public const string CMD_LOGIN_OK = "loginOk";
		public const string CMD_LOGIN_FAILED = "loginFailed";

		private LongTaskMethod method;
		private IProgress<LongTaskProgress> reporter;
		private CancellationTokenSource cts;
		private String taskName;


		public LongTask(LongTaskMethod m)
		{
			method = m;
			taskName = "[" + method.GetType().Name + "]";
			// Progress captures the synchronization context of the constructing thread, so reports
			// posted from the worker run on that thread, the UI thread when constructed there.
			reporter = new Progress<LongTaskProgress>(method.reportProgess);
			cts = new CancellationTokenSource();
		}
		public String getName()
		{
			return taskName;
		}

		public async void startTask()
		{
			try
			{
				reporter.Report(new LongTaskProgress(CMD_SHOW_MESSAGE, taskName + " start ..."));
				LongTaskProgress result = await Task.Run(() => runVeryLongTask());
				reporter.Report(result);
			}
			catch (OperationCanceledException)
			{
				reporter.Report(new LongTaskProgress(CMD_TASK_CANCELLED, taskName + " cancelled by user"));
			}
			catch (Exception e)
			{
				reporter.Report(new LongTaskProgress(CMD_TASK_FAILED, taskName + " failed:" + Tools.getErrorInfo(e)));
			}
		}
		public void stopTask()
		{
			cts.Cancel();
		}
		public void report(String cmd, Object value)
		{
			reporter.Report(new LongTaskProgress(cmd, value));
		}
		public void cancel()
		{
			// Cancellation is cooperative: stopTask only sets the flag, and runTask must call this
			// method for the resulting OperationCanceledException to end the task.
			cts.Token.ThrowIfCancellationRequested();
		}
		private LongTaskProgress runVeryLongTask()
		{
			method.runTask(this);
			return new LongTaskProgress(CMD_TASK_FINISHED, taskName + " finished");
		}

	}
}
