/*
 * Checks that a filename argument was given and that the file exists, returning 1 after an error
 * box if not; otherwise shows the window that locks that file and returns 0 once it closes.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace GARDABEX.LockFile {
  internal class LockFile {
    private static LockFileMainWnd _MainWindow;

    /// <summary>
    /// WPF windows must be created on a single-threaded apartment thread.
    /// </summary>
    [STAThread]
    public static int Main(string[] Args) {
      if (Args.Length == 0) {
        MessageBox.Show("Lockfile needs to be run with a filename as a command line parameter", "LockFile",
          MessageBoxButton.OK, MessageBoxImage.Hand);
        return (1);
        }
      var Filespec = Args[0];
      // Make sure the file exists
      if (!File.Exists(Filespec)) {
        MessageBox.Show("File '"+Filespec+"' does not exist", "LockFile", MessageBoxButton.OK,
          MessageBoxImage.Hand);
        return (1);
        }
      // Setup the main window
      _MainWindow = new LockFileMainWnd(Filespec);
      // Run the application
      var App = new Application();
      // Blocks until the window is closed.
      App.Run(_MainWindow);
      return (0);
      }

    public static LockFileMainWnd MainWindow => _MainWindow;
    }
}
