/*
 * Carries one report: a command constant from LongTask and its payload.
 */
namespace App.Portable.Utils
{
	public class LongTaskProgress
	{
		public string command;
		public object valueList;
		public LongTaskProgress(string cmd, object value)
		{
			command = cmd;
			valueList = value;
		}
	}
}
