/*
 * Holds the arguments Main stores; it starts as an empty array, so readers never see null.
 */
namespace ReportStyler
{
	class HlpMain
	{
		public static string[] CmdLineArgs = new string[] { };
	}
} // namespace ReportStyler
