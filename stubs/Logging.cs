// Stand-in for the logger of the outside library Belnelia.SupplyChain.DotNet.Util, which no
// package registry serves: time-stamped lines appended to one file.
using System;
using System.IO;

namespace Belnelia.SupplyChain.DotNet.Util
{
    public interface ILogging
    {
        /// <summary>
        /// Appends the message as one time-stamped line.
        /// </summary>
        void LogMsg(string Message);
    }

    public static class LoggingFactory
    {
        public static ILogging CreateLogger(string PathFile)
        {
            return new FileLogging(PathFile);
        }
    }

    internal class FileLogging : ILogging
    {
        private readonly string _pathFile;

        public FileLogging(string PathFile)
        {
            _pathFile = PathFile;
        }

        public void LogMsg(string Message)
        {
            File.AppendAllText(_pathFile, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {Message}{Environment.NewLine}");
        }
    }
}
