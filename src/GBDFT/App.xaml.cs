/*
 * Starts the WPF application: Main, on an STA thread, creates App, sets MainWindow.xaml as its
 * startup page, then runs the message loop.
 */
using System;

namespace GBDFT;

/// <summary>
/// GBDFT APP Class
/// </summary>
public class App : System.Windows.Application {
	/// <summary>
	/// InitializeComponent
	/// </summary>
	[global::System.Diagnostics.DebuggerNonUserCode()]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
	public void InitializeComponent() {
		this.StartupUri = new global::System.Uri("MainWindow.xaml", UriKind.Relative);
	}

	/// <summary>
	/// Main Function
	/// </summary>
	[global::System.STAThreadAttribute()]
	[global::System.Diagnostics.DebuggerNonUserCode()]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
	public static void Main() {
		App app = new();
		app.InitializeComponent();
		// Blocks until the application shuts down.
		app.Run();
	}
}
