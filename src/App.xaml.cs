/*
 * Opens the case comparison wizard from the command-line arguments, or shuts the application down
 * when fewer than four arguments are given.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BelneLia.Pims.Reporting.CaseComparison.Views;

namespace BelneLia.Pims.Reporting.CaseComparison
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App : Application
	{
		private void Application_Startup(object sender, StartupEventArgs e)
		{
			if (e.Args.Length >= 4)
			{
				string title = e.Args[0] + " Case Comparison Reporting Wizard";
				// Single quotes become double quotes after trimming, so an argument like " Base
				// 'A' " reaches the wizard as Base "A".
				string scenarioName = e.Args[3].Trim().Replace("'", "\"");
				WizardFiveStepView wizard = new WizardFiveStepView(title.Trim(), e.Args[1].Trim(), e.Args[2].Trim(), scenarioName);
				wizard.Show();
			}
			else
			{
				Shutdown();
			}
		}
	}
}
