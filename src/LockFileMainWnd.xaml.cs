using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GARDABEX.LockFile {
  public partial class LockFileMainWnd : Window {
    private string _Filespec, _Filename;
    private bool _Locked;
    private FileStream _Stream;

    public LockFileMainWnd(string Filespec) {
      _Filespec = Filespec;
      _Filename = Path.GetFileName(Filespec);
      InitializeComponent();
      Title = "LockFile";
      FileNameLbl.Content = _Filename;
      // Try and lock the file
      SetFileLock(true);
      // Set the window position
      Top = 5.0;
      Left = 5.0;
      }

    /// <summary>
    /// Releases the handle when the window closes by any route, not only through the Exit button.
    /// </summary>
    protected override void OnClosed(EventArgs e) {
      // Unlock the file if locked
      if (_Locked)
        SetFileLock(false);
      base.OnClosed(e);
      }

    private void OnLockClick(object Sender, RoutedEventArgs args) {
      SetFileLock(true);
      }

    private void OnUnlockClick(object Sender, RoutedEventArgs args) {
      SetFileLock(false);
      }

    private void OnExitClick(object Sender, RoutedEventArgs args) {
      Close();
      }

    // PRIVATE methods

    private void SetFileLock(bool Lock) {
      if (Lock) { // to lock
        // Try and lock the file
        if (!_Locked) { // locking
          // Open a stream on the file as read write
          try {
            // File.Open without a FileShare argument opens with FileShare.None, so other
            // programs cannot open the file while this stream is held.
            _Stream = File.Open(_Filespec, FileMode.Open, FileAccess.ReadWrite);
            }
          catch (Exception E) {
            MessageBox.Show("Unable to open '"+_Filespec+"'\n   "+E.Message, "LockFile",
              MessageBoxButton.OK, MessageBoxImage.Hand);
            // A failed open falls through to the unlocked path, which resets the indicators and
            // leaves _Locked false without touching the unset stream.
            SetFileLock(false);
            return;
            }
          }
        // Update the lock indicators
        UnlockedImg.Visibility = Visibility.Hidden;
        LockedImg.Visibility = Visibility.Visible;
        LockedLbl.Content = "locked";
        LockedLbl.Foreground = Brushes.Crimson;
        LockBtn.IsEnabled = false;
        UnlockBtn.IsEnabled = true;
        ExitBtn.Focus();
        }
      else { // Unlocking
        // Update the lock indicators and close the file
        LockedImg.Visibility = Visibility.Hidden;
        UnlockedImg.Visibility = Visibility.Visible;
        LockedLbl.Content = "unlocked";
        LockedLbl.Foreground = Brushes.Green;
        LockBtn.IsEnabled = true;
        UnlockBtn.IsEnabled = false;
        ExitBtn.Focus();
        // The stream exists only while _Locked is true, so unlocking an already unlocked file just
        // refreshes the indicators.
        if (_Locked) // actually unlocking
          _Stream.Close();
        }
      // Set last, so the branches above still see the previous state and a failed open returns
      // before reaching this line.
      _Locked = Lock;
      }
    }
}
