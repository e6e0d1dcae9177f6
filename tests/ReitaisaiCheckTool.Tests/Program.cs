using System.Threading;

namespace ReitaisaiCheckTool.Tests
{
    static class Program
    {
        /// <summary>
        /// The runner's own entry point, with a pause at the end: Mono aborts when the process
        /// ends just as the runner's watchdog thread starts its first wait.
        /// </summary>
        static int Main(string[] args)
        {
            int result = Xunit.Runner.InProc.SystemConsole.ConsoleRunner.Run(args).GetAwaiter().GetResult();
            Thread.Sleep(300);
            return result;
        }
    }
}
