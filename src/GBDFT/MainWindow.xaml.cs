/*
 * Extracts an embedded native library into the x86 system folder, and two button handlers send
 * fixed byte sequences to hardware ports through it. The constructor enables the window only when
 * CopyYccFile reports the file present, and _YccCopied records whether this run wrote it. On
 * closing, only such a run frees the module and deletes the file. Both file methods find the
 * folder through RetrieveSystemDirectory.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;

namespace GBDFT;

/// <summary>
/// MainWindow Class
/// </summary>
/// <remarks>
///   Init Version.
/// </remarks>
public partial class MainWindow : Window {
	/// <summary>
	/// TXT_DLL_YCC
	/// </summary>
	public const string TXT_DLL_YCC = "yccV3.dll";

	/// <summary>
	/// SHGetSpecialFolderPath
	/// </summary>
	/// <param name="hwndOwner">hand</param>
	/// <param name="lpszPath">path</param>
	/// <param name="nFolder">folder</param>
	/// <param name="fCreate">create</param>
	/// <returns>returncode</returns>
	[DllImport("shell32.dll")]
	public static extern bool SHGetSpecialFolderPath(nint hwndOwner, [Out] StringBuilder lpszPath, int nFolder, bool fCreate);

	/// <summary>
	/// gb_outp
	/// </summary>
	/// <param name="Port">Port</param>
	/// <param name="DataValue">Data</param>
	[DllImport(TXT_DLL_YCC, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
	public static extern void gb_outp(uint Port, byte DataValue);

	/// <summary>
	/// GetModuleHandle
	/// </summary>
	/// <param name="lpModuleName">module</param>
	/// <returns>handle</returns>
	[DllImport("kernel32.dll", CharSet = CharSet.Unicode, EntryPoint = "GetModuleHandleW")]
	public static extern nint GetModuleHandle(string lpModuleName);

	/// <summary>
	/// 起動時にコピーしたか
	/// </summary>
	private bool _YccCopied = false;

	/// <summary>
	/// 起動
	/// </summary>
	public MainWindow() {
		this.InitializeComponent();
		// A false result leaves every control disabled, so the port buttons cannot run. It comes
		// from a blank folder path, a missing folder or a missing embedded resource.
		this.IsEnabled = CopyYccFile(TXT_DLL_YCC);
		this.Closing += this.MainWindow_Closing;
	}

	private void MainWindow_Closing(object? sender, CancelEventArgs? e) {
		// A file that existed before startup was not written by this run, so it is neither freed
		// nor deleted.
		if(this._YccCopied == false) {
			return;
		}
		// The module is freed before the delete because Windows will not delete the file of a
		// loaded module.
		NativeLibrary.Free(GetModuleHandle(TXT_DLL_YCC));
		this.DeleteFile(TXT_DLL_YCC);
	}

	private void Park_Click(object sender, RoutedEventArgs e) {
		gb_outp(0x80, 0xDD); gb_outp(0x60, 0xED); gb_outp(0x60, 0x01); gb_outp(0x80, 0x22);
	}

	private void Unpark_Click(object sender, RoutedEventArgs e) {
		gb_outp(0x60, 0xED); gb_outp(0x60, 0x00);
	}

	private void DeleteFile(string resourceFileName) {
		string _Dir = string.Empty;
		string _Path = string.Empty;

		// 変数Clear
		_Dir = string.Empty;

		if((string.IsNullOrEmpty(resourceFileName) == true) || (string.IsNullOrWhiteSpace(resourceFileName) == true)) {
			return;
		}

		_Dir = RetrieveSystemDirectory();
		if((string.IsNullOrEmpty(_Dir) == true) || (string.IsNullOrWhiteSpace(_Dir) == true)) {
			return;
		}

		if(Directory.Exists(_Dir) == false) {
			return;
		}

		_Path = Path.Combine(_Dir, resourceFileName);
		if(File.Exists(_Path)) {
			// Only UnauthorizedAccessException is caught here. Any other exception from the delete
			// propagates out of the Closing handler.
			try {
				File.Delete(_Path);
			} catch(UnauthorizedAccessException) {
			}
			return;
		}
	}

	private bool CopyYccFile(string resourceFileName) {
		bool _ReturnCode = false;
		string _Dir = string.Empty;
		string _Path = string.Empty;

		// 変数Clear
		_Dir = string.Empty;

		if((string.IsNullOrEmpty(resourceFileName) == true) || (string.IsNullOrWhiteSpace(resourceFileName) == true)) {
			return _ReturnCode;
		}

		_Dir = RetrieveSystemDirectory();
		if((string.IsNullOrEmpty(_Dir) == true) || (string.IsNullOrWhiteSpace(_Dir) == true)) {
			return _ReturnCode;
		}

		if(Directory.Exists(_Dir) == false) {
			return _ReturnCode;
		}

		_Path = Path.Combine(_Dir, resourceFileName);
		// An existing file counts as success but leaves _YccCopied false, so closing will not
		// remove it.
		if(File.Exists(_Path)) {
			_ReturnCode = true;
			return _ReturnCode;
		}

		using(Stream? _SrcStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("GBDFT." + TXT_DLL_YCC)) {
			if(_SrcStream != null) {
				// The buffer is sized from the stream length, and the whole resource is read with
				// a single Read call.
				var _Bytes = new byte[_SrcStream.Length];
				_ = _SrcStream.Read(_Bytes, 0, _Bytes.Length);
				File.WriteAllBytes(_Path, _Bytes);
				this._YccCopied = true;
				_ReturnCode = true;
			} else {
				_ReturnCode = false;
			}
		}

		return _ReturnCode;
	}

	private string RetrieveSystemDirectory() {
		// 260 characters is MAX_PATH, the buffer size the shell call expects.
		StringBuilder sb = new(260);
		// The Boolean result is discarded, so callers detect a failed lookup only by an empty or
		// blank path.
		_ = SHGetSpecialFolderPath(IntPtr.Zero, sb, (int)Environment.SpecialFolder.SystemX86, false);

		return sb.ToString();
	}
}
