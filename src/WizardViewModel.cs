/*
 * Drives a step-by-step case comparison wizard. It loads case rows from one or more OLE DB
 * datasources and derives datasource and model tables from them. The user checks datasources,
 * models, cases, report sections and output formats, then the class writes a report configuration
 * XML and runs ReportGenerator. AddDataSource feeds UpdateAllData, which creates or merges the
 * three DataTables. A checked datasource row makes its models visible through
 * ModelRowsDataTableSetVisiblity, and checked visible models make their cases visible through
 * CaseRowsDataTableSetVisibility. Selections are restored from the ISettings store during
 * Initialize and written back by SaveSelections.
 */
using Belnelia.SupplyChain.DotNet.Util;
using BelneLia.Pims.Reporting.CaseComparison.Commands;
using BelneLia.Pims.Reporting.CaseComparison.DataModel;
using BelneLia.Pims.Reporting.CaseComparison.Datasource;
using BelneLia.Pims.Reporting.CaseComparison.Properties;
using BelneLia.Pims.Reporting.CaseComparison.Views;
using Discover;
using Newtonsoft.Json;
using PimsReporting;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using static BelneLia.Pims.Reporting.CaseComparison.DataModel.Constant;

namespace BelneLia.Pims.Reporting.CaseComparison
{
    /// <summary>
    /// The constructor points SelectableItem's static Update, CheckMyChildren and UpdateParent
    /// delegates at this instance's methods, so building a second instance redirects those
    /// section-tree callbacks to the newer one. All three DataTables are queried with the Selected
    /// and Visible filter constants below, so each table must carry both boolean columns.
    /// </summary>
    internal class WizardViewModel : NotifyPropertyChanged
    {
        /// <summary>
        /// GetReportSection turns these member names into XML element names through ToString, so
        /// renaming a member changes the element written to the configuration file.
        /// </summary>
        public enum ReportFormatType
        {
            HtmlReports,
            ExcelSpreadSheets,
            TextReports
        }

        public enum CalculationType
        {
            Rates,
            PeriodTotals
        }

        /// <summary>
        /// Members are turned into XML element or attribute names with ToString in
        /// WriteCaseComparisonConfigFile, so their spelling and case are part of the file format.
        /// </summary>
        public enum XmlType
        {
            ReportConfiguration,
            AllPlants,
            PlantType,
            ReportOn,
            Filename,
            Type,
            FILEEXT,
            SOLUTION_STATUS,
            ReportSectionOn
        }

        /// <summary>
        /// Names are lower case because ToString is appended directly as the output suffix, e.g.
        /// FileExtension.htm becomes ".htm" when CreateCaseComparisonReport looks for the finished
        /// report to open.
        /// </summary>
        public enum FileExtension
        {
            txt,
            htm,
            xls,
            xlsx,
            mdb,
            accdb,
        }

        /// <summary>
        /// Written as the FILEEXT attribute, but only in the Excel section built by
        /// GetReportSection; the HTML and text sections get an empty FILEEXT.
        /// </summary>
        public FileExtension ExcelExtension { get; set; } = FileExtension.xlsx;
        /// <summary>
        /// Set while TreeHeaderSelected pushes the header state down to every section, so
        /// UpdateTreeHeaderCheckbox does not recompute the header from half-updated nodes in the
        /// middle of that loop.
        /// </summary>
        bool updatingHeader = false;
        private ISettings _settings;
        /// <summary>
        /// These strings are keys into the ISettings store. Three of them (the output filename,
        /// ShowMyCasesOnly and ShowLastRunCasesOnly) are also passed to OnPropertyChanged, so each
        /// must stay spelled exactly like its property or bindings stop refreshing.
        /// </summary>
        private const string CASE_COMPARISON_OUTPUT_FILENAME = "CaseComparisonOutputFilename";
        private const string OUTPUT_TO_XLS = "OutputToXls";
        private const string OUTPUT_TO_TEXT = "OutputToText";
        private const string OUTPUT_TO_HTML = "OutputToHtml";
        private const string OPEN_OUTPUT_FILES = "OpenOutputFiles";
        private const string SHOW_MY_CASES_ONLY = "ShowMyCasesOnly";
        private const string SHOW_LAST_RUN_CASES_ONLY = "ShowLastRunCasesOnly";
        private const string REPORT_SECTIONS_SELECTED_LIST = "ReportSectionsSelectedList";
        private const string SELECTED_CONNECTIONS = "SelectedConnections";
        private const string SELECTED_DATASOURCES = "SelectedDatasources";
        private const string SELECTED_MODELS = "SelectedModels";
        private const string SELECTED_CASES = "SelectedCases";
        /// <summary>
        /// The same constant is handed to every EcryptString and DcryptString call in this class,
        /// so values saved with it are read back only when the same constant is used again.
        /// </summary>
        private const string ENCRYPTION_KEY = "ENCRYPTION_KEY_PLACEHOLDER";
        /// <summary>
        /// Row filters in DataTable.Select expression syntax; WhereSelectedAndVisible is what
        /// counts as a usable selection for models, cases and the Finish check.
        /// </summary>
        private const string WhereSelected = "Selected = true";
        private const string WhereVisible = "Visible = true";
        private const string WhereSelectedAndVisible = "Selected = true AND Visible = true";

        private ILogging _logging = null;
        private string _outputLogfilePathFile = "";
        private string _aspenInstallRoot = "";
        private const string _mainLogFilename = "ccw.log";
        private const string CcSettingsFileName = "ccw.xml";
        /// <summary>
        /// True only inside the body of Initialize. AddDataSource uses it to suppress its message
        /// boxes, and DatasourceRowsDataTableAddRow uses it to leave restored selections alone
        /// instead of checking the newly added datasource.
        /// </summary>
        private bool isInitializing = false;
        private string _statusMessage;
        private string _windowTitle;
        private int _selectedWorkFlowIndex;
        private string _caseRowsDataTableName;
        private int _caseRowsDataTableRowCount;
        /// <summary>
        /// While true, assigning AllRowsSelected, AllDataSourceRowsSelected or AllModelRowsSelected
        /// only updates the header check mark; AllRowsSelectedSecondStep skips rewriting the rows.
        /// </summary>
        private bool _setCheckMarkHeaderOnlyDontUpdate = false;
        /// <summary>
        /// True only during AllRowsSelectedSecondStep. It switches SelectAllRows from recomputing
        /// the header to writing the given value into every row, and makes RowChecked skip its
        /// header resync.
        /// </summary>
        private bool _userSelectsAllRows = false;
        private bool _allRowsSelected = false;
        private DataTable _caseRowsDataTable;
        private bool _allDataSourceRowsSelected = false;
        private DataTable _datasourceRowsDataTable;
        private bool _allModelRowsSelected = false;
        private DataTable _modelRowsDataTable;
        private ObservableCollection<ISelectableItem> _reportSections;
        private bool _dailyRatesEnabled;
        private bool _periodTotalsEnabled;
        private bool _dailyRatesSelected;
        private bool _periodTotalsSelected;
        private ColumnListManager _columnListDatasources = null;
        private ColumnListManager _columnListModels = null;
        private ColumnListManager _columnListCases = null;
        private bool _nextWorkFlowEnabled;
        private bool _previousWorkFlowEnabled;
        private bool _finishedWorkFlowEnabled;
        private bool _nextWorkFlowVisible;
        private bool _previousWorkFlowVisible;
        private bool _finishedWorkFlowVisible;
        private bool _openOutputFileCheckboxEnabled;
        private bool _caseViewEnabled;
        private bool _allReportSectionsSelected;
        private bool _openModelEnabled;
        private bool _defaultFileNameEnabled;
        /// <summary>
        /// Compared with DataTable.TableName to decide which header property SelectAllRows updates.
        /// "Datasources" and "Models" match the names given in DatasourceRowsDataTableSet and
        /// ModelRowsDataTableSet; the case table keeps the name its source query gave it, so CASES
        /// matches only when that name is "Cases".
        /// </summary>
        private const String CASES = "Cases";
        private const String DATASOURCES = "Datasources";
        private const String MODELS = "Models";

        #region Properties
        public IModel MainModel { get; set; }
        public string Greeting
        {
            get { return string.Format(Resources.Greeting, WindowTitle); }
        }

        public string Summary
        {
            get { return Resources.Summary; }
        }

        public string OutputFormatsLabel
        {
            get { return Resources.OutputFormatsLabel; }
        }

        public string ReportsSectionsLabel
        {
            get { return Resources.ReportsSectionsLabel; }
        }

        public string CalcuationMethodLabel
        {
            get { return Resources.CalcuationMethodLabel; }
        }

        public String SQLServer
        {
            get { return Resources.SQLServer; }
        }

        public String Access
        {
            get { return Resources.Access; }
        }
        public String Selected
        {
            get { return Resources.Selected; }
        }
        public string SolutionID
        {
            get { return Resources.SolutionID; }
        }
        public string CaseID
        {
            get { return Resources.CaseID; }
        }
        public string Description
        {
            get { return Resources.Description; }
        }
        public string ModelName
        {
            get { return Resources.ModelName; }
        }
        public string DataSource
        {
            get { return Resources.DataSource; }
        }
        public string Date
        {
            get { return Resources.Date; }
        }
        public string ObjFunc
        {
            get { return Resources.ObjFunc; }
        }
        public string Status
        {
            get { return Resources.Status; }
        }
        public string ModelDirectory
        {
            get { return Resources.ModelDirectory; }
        }
        public string UserName
        {
            get { return Resources.UserName; }
        }
        public string Machine
        {
            get { return Resources.Machine; }
        }
        public string ServerOrPath
        {
            get { return Resources.ServerOrPath; }
        }
        public string CalculationMethodPrompt
        {
            get { return Resources.CalculationMethodPrompt; }
        }
        public string CalculationMethodPeriodTotals
        {
            get { return Resources.CalculationMethodPeriodTotals; }
        }
        public string CalculationMethodDailyRates
        {
            get { return Resources.CalculationMethodDailyRates; }
        }
        public string OutputFileName
        {
            // The colon is appended here so the label text in Resources can stay free of
            // punctuation.
            get { return Resources.OutputFileName + ":"; }
        }

        public string MSExcel
        {
            get { return Resources.MSExcel; }
        }

        public string HTML
        {
            get { return Resources.HTML; }
        }

        public string Text
        {
            get { return Resources.Text; }
        }

        public string Label
        {
            get { return ""; }
        }
        /// <summary>
        /// Empty unless the model is MultiPeriod or MultiPeriodPlant. Daily rates win when both
        /// options are selected: DailyRatesSelected true and PeriodTotalsSelected true gives
        /// "Rates"; only PeriodTotalsSelected gives "PeriodTotals"; neither gives "".
        /// </summary>
        public string CalculationTypeSetting
        {
            get
            {
                string Type = "";
                if (ModelType.MultiPeriod == MainModel.ModelType || ModelType.MultiPeriodPlant == MainModel.ModelType)
                {
                    if (DailyRatesSelected)
                    {
                        Type = CalculationType.Rates.ToString();
                    }
                    else if (PeriodTotalsSelected)
                    {
                        Type = CalculationType.PeriodTotals.ToString();
                    }
                }
                return Type;
            }
        }
        /// <summary>
        /// Builds a comma list and strips the last ", ". With Excel and HTML checked but not text,
        /// the text is "MSExcel, HTML, " (resource values), which the final Remove cuts to
        /// "MSExcel, HTML". With nothing checked the else branch returns "" before Remove can run
        /// on an empty string.
        /// </summary>
        public string OutputFormatsSelected
        {
            get
            {
                String Selected = string.Empty;
                if (OutputCheckboxXls) Selected += MSExcel + ", ";
                if (OutputCheckboxHtml) Selected += HTML + ", ";
                if (OutputCheckboxText) Selected += Text + ", ";
                else if (Selected.Length < 2) { return ""; }
                return Selected.Remove(Selected.Length - 2);
            }
        }

        public string ReportSectionsSelected
        {
            get
            {
                return ReportSectionsSelectedText();
            }
        }

        public string StatusMessage
        {
            get { return _statusMessage; }
            set
            {
                _statusMessage = value;
                OnPropertyChanged(nameof(StatusMessage));
            }
        }
        public string WindowTitle
        {
            get { return _windowTitle; }
            set
            {
                _windowTitle = value;
                OnPropertyChanged(nameof(WindowTitle));
            }
        }
        public int SelectedWorkFlowIndex
        {
            get { return _selectedWorkFlowIndex; }
            set
            {
                _selectedWorkFlowIndex = value;
                OnPropertyChanged(nameof(SelectedWorkFlowIndex));
            }
        }
        public string CaseRowsDataTableName
        {
            get { return _caseRowsDataTableName; }
            set
            {
                _caseRowsDataTableName = value;
                OnPropertyChanged(nameof(CaseRowsDataTableName));
            }
        }
        public int CaseRowsDataTableRowCount
        {
            get { return _caseRowsDataTableRowCount; }
            set
            {
                _caseRowsDataTableRowCount = value;
                OnPropertyChanged(nameof(CaseRowsDataTableRowCount));
            }
        }
        /// <summary>
        /// With no case table or no rows the assignment is dropped entirely: the field keeps its
        /// old value and no notification fires. Otherwise the value goes through
        /// AllRowsSelectedSecondStep, which writes it into the rows only when the header-only flag
        /// is off.
        /// </summary>
        public bool AllRowsSelected
        {
            get { return _allRowsSelected; }
            set
            {

                if (CaseRowsDataTable != null && CaseRowsDataTable.Rows.Count >= 1)
                {
                    _allRowsSelected = value;
                    AllRowsSelectedSecondStep(CaseRowsDataTable, _allRowsSelected);
                    OnPropertyChanged(nameof(AllRowsSelected));
                }
            }
        }
        /// <summary>
        /// Row count and table name are refreshed with the table. Change notification is also
        /// raised for DatasourceRowsDataTable, because that table is derived from the case rows.
        /// </summary>
        public DataTable CaseRowsDataTable
        {
            get { return _caseRowsDataTable; }
            set
            {
                _caseRowsDataTable = value;
                CaseRowsDataTableRowCount = (_caseRowsDataTable == null ? 0 : _caseRowsDataTable.Rows.Count);
                CaseRowsDataTableName = (_caseRowsDataTable == null ? "" : _caseRowsDataTable.TableName);
                OnPropertyChanged(nameof(CaseRowsDataTable));
                OnPropertyChanged(nameof(DatasourceRowsDataTable));
            }
        }
        /// <summary>
        /// Unlike the case header, the value is stored even when there is no datasource table. Rows
        /// are pushed through AllRowsSelectedSecondStep whenever a table exists, including an empty
        /// one.
        /// </summary>
        public bool AllDataSourceRowsSelected
        {
            get { return _allDataSourceRowsSelected; }
            set
            {
                _allDataSourceRowsSelected = value;
                if (DatasourceRowsDataTable != null)
                {
                    _allDataSourceRowsSelected = value;
                    AllRowsSelectedSecondStep(DatasourceRowsDataTable, _allDataSourceRowsSelected);
                    OnPropertyChanged(nameof(AllDataSourceRowsSelected));
                }
            }
        }
        public DataTable DatasourceRowsDataTable
        {
            get { return _datasourceRowsDataTable; }
            set
            {
                _datasourceRowsDataTable = value;
                OnPropertyChanged(nameof(DatasourceRowsDataTable));
            }
        }
        /// <summary>
        /// The value is stored whether or not rows exist, but it is pushed to the rows and
        /// announced only when the model table has at least one row.
        /// </summary>
        public bool AllModelRowsSelected
        {
            get { return _allModelRowsSelected; }
            set
            {
                _allModelRowsSelected = value;
                if (ModelRowsDataTable != null && ModelRowsDataTable.Rows.Count >= 1)
                {
                    _allModelRowsSelected = value;
                    AllRowsSelectedSecondStep(ModelRowsDataTable, _allModelRowsSelected);
                    OnPropertyChanged(nameof(AllModelRowsSelected));
                }
            }
        }
        public DataTable ModelRowsDataTable
        {
            get { return _modelRowsDataTable; }
            set
            {
                _modelRowsDataTable = value;
                OnPropertyChanged(nameof(ModelRowsDataTable));
            }
        }
        /// <summary>
        /// Reads null when the key is missing, which UpdatedFinishedWorkflow treats as not yet set
        /// up and skips its Finish check. Setting it re-evaluates whether Finish is enabled before
        /// notifying.
        /// </summary>
        public string CaseComparisonOutputFilename
        {
            get
            {
                return _settings[CASE_COMPARISON_OUTPUT_FILENAME]?.ToString();
            }
            set
            {
                _settings[CASE_COMPARISON_OUTPUT_FILENAME] = value;
                UpdatedFinishedWorkflow();
                OnPropertyChanged(CASE_COMPARISON_OUTPUT_FILENAME);
            }
        }
        /// <summary>
        /// Assigning a new tree re-evaluates the Finish button, because the number of selected
        /// sections is one of its conditions.
        /// </summary>
        public ObservableCollection<ISelectableItem> ReportSections
        {
            get { return _reportSections; }
            set
            {
                _reportSections = value;
                UpdatedFinishedWorkflow();
                OnPropertyChanged(nameof(ReportSections));
            }
        }
        public bool DailyRatesEnabled
        {
            get { return _dailyRatesEnabled; }
            set
            {
                _dailyRatesEnabled = value;
                OnPropertyChanged(nameof(DailyRatesEnabled));
            }
        }
        public bool PeriodTotalsEnabled
        {
            get { return _periodTotalsEnabled; }
            set
            {
                _periodTotalsEnabled = value;
                OnPropertyChanged(nameof(PeriodTotalsEnabled));
            }
        }
        public bool DailyRatesSelected
        {
            get { return _dailyRatesSelected; }
            set
            {
                _dailyRatesSelected = value;
                OnPropertyChanged(nameof(DailyRatesSelected));
                // CalculationTypeSetting is computed from this flag, so its binding is told to
                // refresh as well.
                OnPropertyChanged(nameof(CalculationTypeSetting));
            }
        }
        public bool PeriodTotalsSelected
        {
            get { return _periodTotalsSelected; }
            set
            {

                _periodTotalsSelected = value;
                OnPropertyChanged(nameof(PeriodTotalsSelected));
                // CalculationTypeSetting depends on this flag too, so it is refreshed along with
                // it.
                OnPropertyChanged(nameof(CalculationTypeSetting));
            }
        }
        /// <summary>
        /// Created on first read from the factory for the datasource view; a value assigned through
        /// the setter replaces it, and a null assignment makes the next read create a new one.
        /// </summary>
        public ColumnListManager ColumnListDatasources
        {
            get
            {
                if (_columnListDatasources == null)
                {
                    _columnListDatasources = ColumnListManagerFactory.Create(BelneLia.Pims.Reporting.CaseComparison.DataModel.Constant.ViewType.DatasourceView);
                }
                return _columnListDatasources;
            }
            set
            {
                _columnListDatasources = value;
                OnPropertyChanged(nameof(ColumnListDatasources));
            }
        }
        public ColumnListManager ColumnListModels
        {
            get
            {
                if (_columnListModels == null)
                {
                    _columnListModels = ColumnListManagerFactory.Create(BelneLia.Pims.Reporting.CaseComparison.DataModel.Constant.ViewType.ModelView);
                }
                return _columnListModels;
            }
            set
            {
                _columnListModels = value;
                OnPropertyChanged(nameof(ColumnListModels));
            }
        }
        public ColumnListManager ColumnListCases
        {
            get
            {
                if (_columnListCases == null)
                {
                    _columnListCases = ColumnListManagerFactory.Create(BelneLia.Pims.Reporting.CaseComparison.DataModel.Constant.ViewType.CaseView);
                }
                return _columnListCases;
            }
            set
            {
                _columnListCases = value;
                OnPropertyChanged(nameof(ColumnListCases));
            }
        }
        /// <summary>
        /// Convert.ToBoolean on a missing (null) setting returns false. Turning the option off
        /// recomputes case visibility from the model selection. Turning it on narrows the currently
        /// visible cases to the newest run per case through SetLastRunCasesVisiblity.
        /// </summary>
        public bool ShowLastRunCasesOnly
        {
            get
            {
                return Convert.ToBoolean(_settings[SHOW_LAST_RUN_CASES_ONLY]);
            }
            set
            {

                _settings[SHOW_LAST_RUN_CASES_ONLY] = value;
                if (!ShowLastRunCasesOnly)
                {
                    CaseRowsDataTableSetVisibility();
                }
                SetLastRunCasesVisiblity();
                OnPropertyChanged(SHOW_LAST_RUN_CASES_ONLY);
            }
        }
        /// <summary>
        /// Any change recomputes case visibility from scratch, which also reapplies the last-run
        /// filter at its end.
        /// </summary>
        public bool ShowMyCasesOnly
        {
            get
            {
                return Convert.ToBoolean(_settings[SHOW_MY_CASES_ONLY]);
            }
            set
            {
                _settings[SHOW_MY_CASES_ONLY] = value;
                CaseRowsDataTableSetVisibility();
                OnPropertyChanged(SHOW_MY_CASES_ONLY);
            }
        }
        public string CurrentUser
        {
            get
            {
                return Environment.UserDomainName + "\\" + Environment.UserName;
            }
        }
        public bool NextWorkFlowEnabled
        {
            get
            {
                return _nextWorkFlowEnabled;
            }
            set
            {
                _nextWorkFlowEnabled = value;
                OnPropertyChanged(nameof(NextWorkFlowEnabled));
            }
        }
        public bool PreviousWorkFlowEnabled
        {
            get
            {
                return _previousWorkFlowEnabled;
            }
            set
            {
                _previousWorkFlowEnabled = value;
                OnPropertyChanged(nameof(PreviousWorkFlowEnabled));
            }
        }
        public bool FinishedWorkFlowEnabled
        {
            get
            {
                return _finishedWorkFlowEnabled;
            }
            set
            {
                _finishedWorkFlowEnabled = value;
                OnPropertyChanged(nameof(FinishedWorkFlowEnabled));
            }
        }
        public bool NextWorkFlowVisible
        {
            get
            {
                return _nextWorkFlowVisible;
            }
            set
            {
                _nextWorkFlowVisible = value;
                OnPropertyChanged(nameof(NextWorkFlowVisible));
            }
        }
        public bool PreviousWorkFlowVisible
        {
            get
            {
                return _previousWorkFlowVisible;
            }
            set
            {
                _previousWorkFlowVisible = value;
                OnPropertyChanged(nameof(PreviousWorkFlowVisible));
            }
        }
        public bool FinishedWorkFlowVisible
        {
            get
            {
                return _finishedWorkFlowVisible;
            }
            set
            {
                _finishedWorkFlowVisible = value;
                OnPropertyChanged(nameof(FinishedWorkFlowVisible));
            }
        }
        public bool OutputCheckboxHtml
        {
            get
            {
                return Convert.ToBoolean(_settings[OUTPUT_TO_HTML]);
            }
            set
            {
                _settings[OUTPUT_TO_HTML] = value;
                OnPropertyChanged(nameof(OutputCheckboxHtml));
                OnPropertyChanged(nameof(OutputFormatsSelected));
                UpdatedFinishedWorkflow();
            }
        }
        public bool OutputCheckboxXls
        {
            get
            {
                return Convert.ToBoolean(_settings[OUTPUT_TO_XLS]);
            }
            set
            {
                _settings[OUTPUT_TO_XLS] = value;
                OnPropertyChanged(nameof(OutputCheckboxXls));
                OnPropertyChanged(nameof(OutputFormatsSelected));
                UpdatedFinishedWorkflow();
            }
        }
        public bool OutputCheckboxText
        {
            get
            {
                return Convert.ToBoolean(_settings[OUTPUT_TO_TEXT]);
            }
            set
            {
                _settings[OUTPUT_TO_TEXT] = value;
                OnPropertyChanged(nameof(OutputCheckboxText));
                OnPropertyChanged(nameof(OutputFormatsSelected));
                UpdatedFinishedWorkflow();
            }
        }
        public bool OpenOutputCheckbox
        {
            get
            {
                return Convert.ToBoolean(_settings[OPEN_OUTPUT_FILES]);
            }
            set
            {
                _settings[OPEN_OUTPUT_FILES] = value;
                OnPropertyChanged(nameof(OpenOutputCheckbox));
            }
        }
        public bool OpenOutputFileCheckboxEnabled
        {
            get
            {
                return _openOutputFileCheckboxEnabled;
            }

            set
            {
                _openOutputFileCheckboxEnabled = value;
                OnPropertyChanged(nameof(OpenOutputFileCheckboxEnabled));
            }
        }
        public bool CaseViewEnabled
        {
            get
            {
                return _caseViewEnabled;
            }
            set
            {
                _caseViewEnabled = value;
                OnPropertyChanged(nameof(CaseViewEnabled));
            }
        }
        public bool AllReportSectionsSelected
        {
            get
            {
                return _allReportSectionsSelected;
            }
            set
            {
                _allReportSectionsSelected = value;
                OnPropertyChanged(nameof(AllReportSectionsSelected));
                OnPropertyChanged(nameof(ReportSectionsSelected));
            }
        }
        public bool OpenModelEnabled
        {
            get
            {
                return _openModelEnabled;
            }
            set
            {
                _openModelEnabled = value;
                OnPropertyChanged(nameof(OpenModelEnabled));
            }
        }
        public bool DefaultFileNameEnabled
        {
            get
            {
                return _defaultFileNameEnabled;
            }
            set
            {
                _defaultFileNameEnabled = value;
                OnPropertyChanged(nameof(DefaultFileNameEnabled));
            }
        }
        #endregion
        #region Commands
        /// <summary>
        /// Each read of a command property returns a new RelayCommandWith wrapping the matching
        /// method; the command parameter is ignored except for the row and column commands.
        /// </summary>
        public System.Windows.Input.ICommand PreviousWorkFlowCommand
        {
            get { return new RelayCommandWith(p => PreviousWorkFlow()); }
        }
        public System.Windows.Input.ICommand NextWorkFlowCommand
        {
            get { return new RelayCommandWith(p => NextWorkFlow()); }
        }
        public System.Windows.Input.ICommand FinishedWorkFlowCommand
        {
            get { return new RelayCommandWith(p => FinishedWorkFlow()); }
        }
        public System.Windows.Input.ICommand AddDataSourceSqlSvrCommand
        {
            get { return new RelayCommandWith(p => AddDataSourceSqlSvr()); }
        }
        public System.Windows.Input.ICommand AddDataSourceAccessCommand
        {
            get { return new RelayCommandWith(p => AddDataSourceAccess()); }
        }
        public System.Windows.Input.ICommand RowCheckedCommand
        {
            get { return new RelayCommandWith(SelectedRow => RowChecked(SelectedRow)); }
        }
        public System.Windows.Input.ICommand RowDeleteCommand
        {
            get { return new RelayCommandWith(SelectedRow => RowDelete(SelectedRow)); }
        }
        public System.Windows.Input.ICommand ShowHideColumnsCommand
        {
            get { return new RelayCommandWith(CurColumnList => ShowHideColumns(CurColumnList)); }
        }

        public System.Windows.Input.ICommand BrowseCommand
        {
            get { return new RelayCommandWith(p => Browse()); }
        }
        public System.Windows.Input.ICommand TreeHeaderSelectedCommand
        {
            get { return new RelayCommandWith(p => TreeHeaderSelected()); }
        }
        public System.Windows.Input.ICommand OpenModelDirectoryCommand
        {
            get { return new RelayCommandWith(p => OpenModelDirectory()); }
        }
        public System.Windows.Input.ICommand DefaultFileNameCommand
        {
            get { return new RelayCommandWith(p => DefaultFileName()); }
        }
        /// <summary>
        /// Saved report sections are applied before the empty-settings check. Defaults are written
        /// and saved at once only when the store holds no keys at all, labelled with the window
        /// title and the UTC time.
        /// </summary>
        private void LoadAllData()
        {
            LoadSavedReportSections();
            if (_settings.Count == 0)
            {
                LoadDefaultSettings();
                _settings.Save($"{WindowTitle} {DateTime.Now.ToUniversalTime()} UTC");
            }
        }

        /// <summary>
        /// Expects a comma-separated list as written by CurrentReportSectionSelected, such as
        /// "UTILITIES,COSTS &amp; PRICES.Fuel". "UTILITIES" checks that top-level node, and "COSTS
        /// &amp; PRICES.Fuel" checks the Fuel child of the COSTS &amp; PRICES node. Names not found
        /// in the tree are skipped, and entries are only ever set to selected, never cleared.
        /// </summary>
        private void LoadSavedReportSections()
        {
            String SavedReportSections = _settings[REPORT_SECTIONS_SELECTED_LIST] as String;
            // The previous section selected are retrieved from the setting
            if (SavedReportSections != null)
            {
                string[] savedReportSectionSelectedArray = SavedReportSections.Split(',');
                ISelectableItem sectionSelected = null;
                foreach (string s in savedReportSectionSelectedArray)
                {

                    // sub sections are hard coded for the COSTS & PRICES section only
                    if (s.StartsWith("COSTS & PRICES."))
                    {
                        // A prefixed entry assumes the tree has a top-level COSTS & PRICES node;
                        // the prefix is stripped to get the child's NodeName.
                        sectionSelected = ReportSections.FirstOrDefault(x => x.NodeName == "COSTS & PRICES").Children.FirstOrDefault(y => y.NodeName == s.Replace("COSTS & PRICES.", ""));

                    }
                    else
                    {
                        sectionSelected = ReportSections.FirstOrDefault(x => x.NodeName == s);
                    }
                    if (sectionSelected != null)
                    {
                        sectionSelected.IsSelected = true;
                    }
                }
            }
            else
            {
                // if no settings are saved, then check all items
                foreach (ISelectableItem sectionSelected in ReportSections)
                {
                    sectionSelected.IsSelected = true;
                    // sub sections are hard coded for the COSTS & PRICES section only
                    if ("COSTS & PRICES" == sectionSelected.NodeName)
                    {
                        foreach (ISelectableItem costAndPricesSection in sectionSelected.Children)
                        {
                            costAndPricesSection.IsSelected = true;
                        }
                    }
                }
            }
            OnPropertyChanged(nameof(ReportSectionsSelected));   
        }

        /// <summary>
        /// The output filename goes through its property so the Finish state is recomputed. The
        /// three format flags and the open-files flag are written straight into the store, so their
        /// properties raise no change events here.
        /// </summary>
        private void LoadDefaultSettings()
        {
            _settings[CASE_COMPARISON_OUTPUT_FILENAME] = GetDefaultOutputFilename();
            CaseComparisonOutputFilename = (string)_settings[CASE_COMPARISON_OUTPUT_FILENAME];

            _settings[OUTPUT_TO_XLS] = true;
            _settings[OUTPUT_TO_TEXT] = true;
            _settings[OUTPUT_TO_HTML] = true;

            _settings[OPEN_OUTPUT_FILES] = false;
        }

        /// <summary>
        /// Writes the format that LoadSavedReportSections reads back. With UTILITIES checked and
        /// only the Fuel child of an unchecked COSTS &amp; PRICES checked, the builder holds
        /// "UTILITIES,COSTS &amp; PRICES.Fuel," and the final Substring drops the trailing comma.
        /// An empty tree or no selection returns "".
        /// </summary>
        private string CurrentReportSectionSelected()
        {
            StringBuilder SectionList = new StringBuilder();
            if (ReportSections != null)
            {
                foreach (ISelectableItem topLevelItem in ReportSections)
                {
                    // if the root is selected, save it
                    if (topLevelItem.IsSelected == true)
                    {
                        SectionList.Append(topLevelItem.NodeName + ",");
                    }
                    // sub sections are hard coded for the COSTS & PRICES section only
                    if ("COSTS & PRICES" == topLevelItem.NodeName)
                    {
                        foreach (ISelectableItem childItem in topLevelItem.Children)
                        {
                            if (childItem.IsSelected == true)
                            {
                                SectionList.Append("COSTS & PRICES." + childItem.NodeName + ",");
                            }
                        }
                    }
                }
            }
            if (SectionList.ToString().Length < 1)
            {
                return "";
            }
            return SectionList.ToString().Substring(0, SectionList.ToString().Length - 1);
        }

        /// <summary>
        /// The order of steps matters. MainModel must exist before AddDataSource because
        /// AddDataSource reads MainModel.ModelTypeId. The section tree must exist before
        /// LoadAllData walks it. The three Initialize*Data calls re-check saved rows only after all
        /// saved connections have been merged in. From the tuple, Item1 is the solution id, Item2
        /// the model id and Item3 the model type name.
        /// </summary>
        private bool Initialize(string ModelDirectory, string ModelName, string ConnectionString)
        {
            bool successfullyInitialized = false;
            TableData _database = new TableData();
            var _tuple = _database.GetSolutionIdModelTypeId(ConnectionString, ModelDirectory, ModelName);
            if (_tuple != null)
            {
                isInitializing = true;

                int _solutionId = _tuple.Item1;
                int _modelId = _tuple.Item2;
                ModelType _modelType = Utilities.StringToEnum<ModelType>(_tuple.Item3);

                MainModel = ModelFactory.Create(ModelDirectory, ModelName, ConnectionString, _modelType, _modelId, _solutionId);

                AddDataSource(ModelDirectory, ModelName, ConnectionString);

                // Saved connections are re-added through AddDataSource. One that matches the
                // datasource just added is rejected by DatasourceUnique, and isInitializing keeps
                // that rejection silent.
                InitializeConnections();

                InitializeAvailableCalculationMethod();

                InitializeReportSections();

                InitializeDataSourceData(DatasourceRowsDataTable, SELECTED_DATASOURCES);

                InitializeModelData(ModelRowsDataTable, SELECTED_MODELS);

                InitializeCaseData(CaseRowsDataTable, SELECTED_CASES);
                LoadAllData();

                isInitializing = false;

                // Saved setting do not indicate that anything is selected.  Select everything.
                if (null == _settings[SELECTED_CONNECTIONS] && DatasourceRowsDataTable != null && 1 == DatasourceRowsDataTable.Rows.Count)
                {
                    // select top row of datasource table
                    DatasourceRowsDataTable.Rows[0]["Selected"] = true;
                    // After the row is checked the datasource header is resynced. Model visibility
                    // is then refreshed before AllModelRowsSelected is set, so the models of the
                    // just-checked datasource are visible when every model row gets checked.
                    SelectAllDatasourceRows();

                    // select all the rows in model, as a header click does
                    ModelRowsDataTableSetVisiblity();
                    AllModelRowsSelected = true;

                    // select all rows in case
                    CaseRowsDataTableSetVisibility();
                    AllRowsSelected = true;
                }
                successfullyInitialized = true;
            }
            else
            {
                // Returning false here makes the constructor throw InvalidOperationException after
                // the user has seen this message.
                MessageBox.Show(string.Format(Resources.DataSourceNotFound, ModelName), WindowTitle, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return successfullyInitialized;
        }

        /// <summary>
        /// The stored value is a comma-joined list written by SaveSelections. Empty entries are
        /// dropped, and each entry is run through DcryptString before being merged in as a
        /// connection string for the main model.
        /// </summary>
        private void InitializeConnections()
        {
            string[] ConnectionArray;
            String strSavedConnectionStrings = _settings[SELECTED_CONNECTIONS] as String;
            if (strSavedConnectionStrings != null)
            {
                Crypto crypto = new Crypto();
                ConnectionArray = strSavedConnectionStrings.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string c in ConnectionArray)
                {
                    AddDataSource(MainModel.ModelDir, MainModel.Name, crypto.DcryptString(c, ENCRYPTION_KEY));
                }
            }
        }

        /// <summary>
        /// Only the COSTS &amp; PRICES section gets child items, filled from
        /// MainModel.ReportSectionsCostAndPrices with the section as their parent. Assigning
        /// through the property also re-evaluates the Finish state.
        /// </summary>
        private void InitializeReportSections()
        {
            ObservableCollection<ISelectableItem> sections = new ObservableCollection<ISelectableItem>();
            foreach (string section in MainModel.ReportSections)
            {
                ISelectableItem parent = SelectableItemFactory.Create(section, null);
                sections.Add(parent);

                if ("COSTS & PRICES" == section)
                {
                    parent.Children = new ObservableCollection<ISelectableItem>();
                    foreach (string subsection in MainModel.ReportSectionsCostAndPrices)
                    {
                        parent.Children.Add(SelectableItemFactory.Create(subsection, parent));
                    }

                }
            }
            ReportSections = sections;
        }

        /// <summary>
        /// The same MultiPeriod and MultiPeriodPlant pair gates CalculationTypeSetting; both
        /// calculation options are enabled or disabled together.
        /// </summary>
        private void InitializeAvailableCalculationMethod()
        {
            bool multiPeriodModel = false;
            if (MainModel.ModelType == ModelType.MultiPeriodPlant || MainModel.ModelType == ModelType.MultiPeriod)
            {
                multiPeriodModel = true;
            }

            PeriodTotalsEnabled = DailyRatesEnabled = multiPeriodModel;
        }

        /// <summary>
        /// Rows are matched on six columns. SaveSelections stores DataSource, ServerOrPath,
        /// UserName and MachineName through EcryptString but ModelName and ModelDirectory as plain
        /// text, so only four fields are decoded here. After the rows are checked, visibility and
        /// the model header are resynced.
        /// </summary>
        private void InitializeModelData(DataTable dataTable, string settingName)
        {
            List<ModelData> ConnectionArray = null;
            String strSavedConnections = _settings[settingName] as String;
            if (strSavedConnections != null)
            {
                // JsonConvert returns null for an empty string, which is what
                // CreateJsonStringForSourceData writes when nothing was selected; the null check
                // covers that case.
                ConnectionArray = JsonConvert.DeserializeObject<List<ModelData>>(strSavedConnections);
                if (ConnectionArray != null)
                {
                    Crypto crypto = new Crypto();
                    foreach (ModelData c in ConnectionArray)
                    {
                        string DataSource = crypto.DcryptString(c.DataSourceName, ENCRYPTION_KEY);
                        string ServerOrPath = crypto.DcryptString(c.ServerOrPath, ENCRYPTION_KEY);
                        string UserName = crypto.DcryptString(c.Username, ENCRYPTION_KEY);
                        string MachineName = crypto.DcryptString(c.Machinename, ENCRYPTION_KEY);

                        // Each value passes through EscapeFilterValue so an apostrophe in a path
                        // or name does not end the quoted literal, e.g. O'Neil becomes 'O''Neil'.
                        string matchingClause = "DataSource = '" + EscapeFilterValue(DataSource) + "' and ServerOrPath = '" + EscapeFilterValue(ServerOrPath) + "' and ModelName = '" + EscapeFilterValue(c.ModelName) + "' and ModelDirectory = '" + EscapeFilterValue(c.ModelDirectory) + "' and UserName = '" + EscapeFilterValue(UserName) + "' and MachineName = '" + EscapeFilterValue(MachineName) + "'";

                        DataRow[] foundItemRows = dataTable.Select(matchingClause);
                        foreach (DataRow r in foundItemRows)
                        {
                            r["Selected"] = true;
                        }
                    }
                }
            }

            ModelRowsDataTableSetVisiblity();
            SelectAllRows(ModelRowsDataTable, AllModelRowsSelected);
        }

        /// <summary>
        /// Same restore as for models, with CaseID and SolutionId added as unquoted numbers, so a
        /// saved case re-checks only the row for that case and solution in that model, datasource,
        /// user and machine.
        /// </summary>
        private void InitializeCaseData(DataTable dataTable, string settingName)
        {
            List<CaseData> ConnectionArray = null;
            String strSavedConnections = _settings[settingName] as String;
            if (strSavedConnections != null)
            {
                ConnectionArray = JsonConvert.DeserializeObject<List<CaseData>>(strSavedConnections);
                if (ConnectionArray != null)
                {
                    Crypto crypto = new Crypto();
                    foreach (CaseData c in ConnectionArray)
                    {
                        string DataSource = crypto.DcryptString(c.DataSourceName, ENCRYPTION_KEY);
                        string ServerOrPath = crypto.DcryptString(c.ServerOrPath, ENCRYPTION_KEY);
                        string UserName = crypto.DcryptString(c.Username, ENCRYPTION_KEY);
                        string MachineName = crypto.DcryptString(c.Machinename, ENCRYPTION_KEY);

                        string matchingClause = $"DataSource = '{EscapeFilterValue(DataSource)}' and ServerOrPath = '{EscapeFilterValue(ServerOrPath)}' and ModelName = '{EscapeFilterValue(c.ModelName)}' and ModelDirectory = '{EscapeFilterValue(c.ModelDirectory)}' and UserName = '{EscapeFilterValue(UserName)}' and MachineName = '{EscapeFilterValue(MachineName)}' and CaseID = {c.CaseId} and SolutionId = {c.SolutionId}";

                        DataRow[] foundItemRows = dataTable.Select(matchingClause);
                        foreach (DataRow r in foundItemRows)
                        {
                            r["Selected"] = true;
                        }
                    }
                }
            }

            CaseRowsDataTableSetVisibility();
            SelectAllRows(CaseRowsDataTable, AllRowsSelected);
        }

        /// <summary>
        /// Datasources are matched on name and server or path only. No visibility step follows
        /// because datasource rows are not filtered by any other table; only the header is
        /// resynced.
        /// </summary>
        private void InitializeDataSourceData(DataTable dataTable, string settingName)
        {
            List<DatasourceData> ConnectionArray = null;
            String strSavedConnections = _settings[settingName] as String;
            if (strSavedConnections != null)
            {
                ConnectionArray = JsonConvert.DeserializeObject<List<DatasourceData>>(strSavedConnections);
                if (ConnectionArray != null)
                {
                    Crypto crypto = new Crypto();
                    foreach (DatasourceData c in ConnectionArray)
                    {
                        string DataSource = crypto.DcryptString(c.DataSourceName, ENCRYPTION_KEY);
                        string ServerOrPath = crypto.DcryptString(c.ServerOrPath, ENCRYPTION_KEY);

                        string matchingClause = $"DataSource = '{EscapeFilterValue(DataSource)}' and ServerOrPath = '{EscapeFilterValue(ServerOrPath)}' ";

                        DataRow[] foundItemRows = dataTable.Select(matchingClause);
                        foreach (DataRow r in foundItemRows)
                        {
                            r["Selected"] = true;
                        }
                    }
                }
            }

            SelectAllRows(DatasourceRowsDataTable, AllDataSourceRowsSelected);
        }

        /// <summary>
        /// Convert.ToString turns null and DBNull into an empty string, and each apostrophe is
        /// doubled so the value can sit inside a quoted DataTable.Select literal: a'b becomes a''b.
        /// </summary>
        private static string EscapeFilterValue(object Value)
        {
            return Convert.ToString(Value).Replace("'", "''");
        }

        /// <summary>
        /// Only checked rows are stored, whether or not they are visible. The shape depends on
        /// settingName: cases keep model, user, machine, datasource, path and ids; models drop the
        /// ids; datasources keep only name and path. An unknown settingName adds nothing, and a
        /// null table or no checked rows returns an empty string.
        /// </summary>
        private string CreateJsonStringForSourceData(DataTable dataTable, string settingName)
        {
            String ConnectionStrings = String.Empty;
            if (dataTable != null)
            {

                DataRow[] rows = dataTable.Select(WhereSelected);
                if (rows.Length > 0)
                {
                    Crypto crypto = new Crypto();
                    List<IDataSource> SelectedRows = new List<IDataSource>();
                    foreach (DataRow r in rows)
                    {
                        switch (settingName)
                        {
                            case SELECTED_CASES:
                                {
                                    CaseData item = new CaseData();
                                    item.ModelName = r["ModelName"].ToString();
                                    item.ModelDirectory = r["ModelDirectory"].ToString();
                                    item.Username = crypto.EcryptString(r["UserName"].ToString(), ENCRYPTION_KEY);
                                    item.Machinename = crypto.EcryptString(r["MachineName"].ToString(), ENCRYPTION_KEY);
                                    item.DataSourceName = crypto.EcryptString(r["DataSource"].ToString(), ENCRYPTION_KEY);
                                    item.ServerOrPath = crypto.EcryptString(r["ServerOrPath"].ToString(), ENCRYPTION_KEY);
                                    // TryParse overwrites the -1 itself, so on a failed parse
                                    // item.CaseId simply keeps whatever CaseData starts with; the
                                    // same holds for SolutionId below.
                                    int caseNumber = -1;
                                    if (int.TryParse(r["CaseID"].ToString(), out caseNumber))
                                    {
                                        item.CaseId = caseNumber;
                                    }
                                    int solutionId = -1;
                                    if (int.TryParse(r["SolutionId"].ToString(), out solutionId))
                                    {
                                        item.SolutionId = solutionId;
                                    }
                                    SelectedRows.Add(item);
                                    break;
                                }
                            case SELECTED_MODELS:
                                {
                                    ModelData item = new ModelData();
                                    item.ModelName = r["ModelName"].ToString();
                                    item.ModelDirectory = r["ModelDirectory"].ToString();
                                    item.Username = crypto.EcryptString(r["UserName"].ToString(), ENCRYPTION_KEY);
                                    item.Machinename = crypto.EcryptString(r["MachineName"].ToString(), ENCRYPTION_KEY);
                                    item.DataSourceName = crypto.EcryptString(r["DataSource"].ToString(), ENCRYPTION_KEY);
                                    item.ServerOrPath = crypto.EcryptString(r["ServerOrPath"].ToString(), ENCRYPTION_KEY);
                                    SelectedRows.Add(item);
                                    break;
                                }
                            case SELECTED_DATASOURCES:
                                {
                                    DatasourceData item = new DatasourceData();

                                    item.DataSourceName = crypto.EcryptString(r["DataSource"].ToString(), ENCRYPTION_KEY);
                                    item.ServerOrPath = crypto.EcryptString(r["ServerOrPath"].ToString(), ENCRYPTION_KEY);
                                    SelectedRows.Add(item);
                                    break;
                                }
                            default:
                                break;
                        }
                    }
                    ConnectionStrings = JsonConvert.SerializeObject(SelectedRows);
                }
            }
            return ConnectionStrings;
        }
        /// <summary>
        /// The dialog opens in the model directory.
        /// </summary>
        private System.Windows.Forms.OpenFileDialog GetOpenFileDialog(string Title, string Filter)
        {
            System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            openFileDialog1.Filter = Filter;
            openFileDialog1.Title = Title;
            openFileDialog1.InitialDirectory = MainModel.ModelDir;
            return openFileDialog1;
        }
        /// <summary>
        /// The chosen file becomes a Jet 4.0 OLE DB connection string. Because it has no Initial
        /// Catalog, DatasourceUnique splits the path: C:\Models\Run.mdb becomes DataSource Run.mdb
        /// and ServerOrPath C:\Models.
        /// </summary>
        private async void AddDataSourceAccess()
        {
            string DialogTitle = Resources.AddDataSourceAccessPrompt;
            string OpenFileName = "";
            System.Windows.Forms.OpenFileDialog dialog = GetOpenFileDialog(DialogTitle, "Access Dabtabase files (*.mdb;*.accdb)|*.mdb;*.accdb|All files (*.*)|*.*");
            if (System.Windows.Forms.DialogResult.OK == dialog.ShowDialog())
            {
                OpenFileName = dialog.FileName;
                AddDataSource(MainModel.ModelDir, MainModel.Name, $"Provider=Microsoft.Jet.OLEDB.4.0;Data Source={OpenFileName};");
            }
        }
        /// <summary>
        /// The provider is replaced with MSOLEDBSQL.1 when Utilities reports it installed,
        /// otherwise SQLOLEDB. Any non-empty Integrated Security value is rewritten as SSPI, e.g.
        /// Integrated Security=True becomes Integrated Security=SSPI. The wait cursor covers the
        /// database read inside AddDataSource, which reports its own errors.
        /// </summary>
        public async void AddDataSourceSqlSvr()
        {
            string DialogTitle = Resources.AddDataSourceSqlSvrPrompt;

            SetConnectionWindow dialog = new SetConnectionWindow();
            dialog.DefaultServerVisible = false;
            dialog.Title = DialogTitle;
            bool? response = dialog.ShowDialog();
            if (response == true)
            {
                Mouse.OverrideCursor = Cursors.Wait;

                string IntegratedSecurityName = "Integrated Security";
                string IntegratedSecurityValue = "SSPI";

                OleDbConnectionStringBuilder connBuilder = new OleDbConnectionStringBuilder(dialog.ConnectionString);
                connBuilder.Provider = Utilities.IsMsOleDbSqlInstalled() ? "MSOLEDBSQL.1" : "SQLOLEDB";

                object p = null;
                if (connBuilder.TryGetValue(IntegratedSecurityName, out p) && !String.IsNullOrEmpty((p as string)))
                {
                    connBuilder[IntegratedSecurityName] = IntegratedSecurityValue;
                }

                string ConnectionString = connBuilder.ConnectionString;
                AddDataSource(MainModel.ModelDir, MainModel.Name, ConnectionString);

                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// For SQL Server strings the Initial Catalog is the datasource name and the Data Source is
        /// the server. Otherwise the Data Source is treated as a file path and split into file name
        /// and folder. Both out values are filled whether or not a duplicate is found, so
        /// AddDataSource can name the duplicate in its message.
        /// </summary>
        private bool DatasourceUnique(string ConnectionString, ref string ServerOrPath, ref string Datasoure)
        {
            bool datasourceIsUnique = true;
            OleDbConnectionStringBuilder connBuilder = new OleDbConnectionStringBuilder(ConnectionString);
            if (connBuilder.ContainsKey("Initial Catalog"))
            {
                Datasoure = $"{connBuilder["Initial Catalog"]}";
                ServerOrPath = connBuilder.DataSource;
            }
            else
            {
                Datasoure = Path.GetFileName(connBuilder.DataSource);
                ServerOrPath = Path.GetDirectoryName(connBuilder.DataSource);
            }

            string matchingClause = $"DataSource = '{EscapeFilterValue(Datasoure)}' and ServerOrPath = '{EscapeFilterValue(ServerOrPath)}'";
            if (DatasourceRowsDataTable != null && DatasourceRowsDataTable.Select(matchingClause).Length >= 1)
            {
                datasourceIsUnique = false;
            }
            return datasourceIsUnique;
        }
        /// <summary>
        /// Returns the SolutionId of the first row read, or -1 when the datasource is a duplicate,
        /// holds no model of the main model's type, or the read throws. The flag passed to
        /// UpdateAllData is false here, so it always takes its create-or-merge path.
        /// </summary>
        public int AddDataSource(string ModelDirectory, string ModelName, string ConnectionString)
        {
            string ServerOrPath = string.Empty;
            string Datasoure = string.Empty;
            int SolutionId = -1;

            if (DatasourceUnique(ConnectionString, ref ServerOrPath, ref Datasoure))
            {
                try
                {
                    TableData database = new TableData();
                    bool DatabaseDataMergeFailed = false;
                    DataTable CurrentDataTable = database.ModelsOfSameType(ConnectionString, MainModel.ModelTypeId);
                    if (CurrentDataTable.Rows.Count >= 1)
                    {
                        SolutionId = Convert.ToInt32(CurrentDataTable.Rows[0]["SolutionId"]);
                        UpdateAllData(DatabaseDataMergeFailed, CurrentDataTable);
                        // The flag makes this assignment clear only the case header check mark
                        // without unchecking any case rows; it is then lowered again so later
                        // header clicks act on rows.
                        _setCheckMarkHeaderOnlyDontUpdate = true;
                        AllRowsSelected = false;
                        _setCheckMarkHeaderOnlyDontUpdate = false;
                    }
                    else
                    {
                        SolutionId = -1;
                        if (!isInitializing)
                        {
                            MessageBox.Show(Resources.DataSourceDifferentModelType, WindowTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Messages of the whole InnerException chain are joined, one per line, below
                    // the outer message.
                    String SumAllInnerExceptionMessages = "";
                    for (Exception EndInnerException = ex.InnerException; EndInnerException != null; EndInnerException = EndInnerException.InnerException)
                    {
                        SumAllInnerExceptionMessages += EndInnerException.Message + "\n";
                    }
                    MessageBox.Show(ex.Message + "\n\n" + SumAllInnerExceptionMessages, WindowTitle);
                }
            }
            else
            {
                if (!isInitializing)
                {
                    System.Windows.MessageBox.Show(string.Format(Resources.DataSourceExists, Datasoure + "\\" + ServerOrPath), WindowTitle, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
            return SolutionId;
        }

        /// <summary>
        /// The first database creates the case, datasource and model tables. Later databases are
        /// merged into the existing ones. The datasource header and model and case visibility are
        /// refreshed at the end either way, so new models and cases show or hide according to
        /// their datasource's check mark.
        /// </summary>
        private void UpdateAllData(bool DatasourceDataExistOnly, DataTable CaseTable)
        {
            if (CaseRowsDataTable == null)// if this is the first database selected
            {
                CaseRowsDataTable = CaseTable;
                // Both derived tables are built from the case table just assigned, so they have to
                // follow that assignment.
                DatasourceRowsDataTableSet();
                ModelRowsDataTableSet();
                // With the flag set, only the datasource rows are kept; the case and model rows
                // that came with the first database are cleared.
                if (DatasourceDataExistOnly)
                {
                    CaseRowsDataTable.Rows.Clear();
                    ModelRowsDataTable.Rows.Clear();
                }
            }
            else // this is not the first database selected...
            {
                if (!DatasourceDataExistOnly)
                {
                    CaseRowsDataTable.Merge(CaseTable);
                }

                // The datasource row is added even when the flag skips merging cases and models.
                DatasourceRowsDataTableAddRow(CaseTable);

                if (!DatasourceDataExistOnly)
                {
                    ModelRowsDataTableAddRows(CaseTable);
                    SelectAllModelRows();
                }
            }
            // Every path ends by resyncing the datasource header and then refreshing visibility in
            // dependency order: models follow datasources, and cases follow models.
            SelectAllDatasourceRows();

            ModelRowsDataTableSetVisiblity();
            CaseRowsDataTableSetVisibility();
        }

        /// <summary>
        /// Takes the distinct DataSource, ServerOrPath and ConnectionString triples from the case
        /// rows. The two-column primary key makes a later DataTable.Merge update a row with the
        /// same name and path instead of adding a second one. Without case rows the datasource
        /// table becomes null.
        /// </summary>
        private void DatasourceRowsDataTableSet()
        {
            DataTable DatasourceTable = null;
            if (CaseRowsDataTable != null)
            {
                DatasourceTable = SqlHelper.GetStubbedOutDataTable("Datasources");
                DataView view = new DataView(CaseRowsDataTable);
                DatasourceTable.Merge(view.ToTable(true, new String[] { "DataSource", "ServerOrPath", "ConnectionString" }));
                DataColumn[] keys = new DataColumn[2];
                keys[0] = DatasourceTable.Columns["DataSource"];
                keys[1] = DatasourceTable.Columns["ServerOrPath"];
                DatasourceTable.PrimaryKey = keys;
            }
            DatasourceRowsDataTable = DatasourceTable;
        }

        /// <summary>
        /// The distinct projection includes Selected, so it can yield more than one row per
        /// datasource; only the first is checked, and only outside initialisation, so a datasource
        /// the user just added shows up checked.
        /// </summary>
        private void DatasourceRowsDataTableAddRow(DataTable Table)
        {
            DataView datasourceView = new DataView(Table);
            var distinctDatasourceTable = datasourceView.ToTable(true, new String[] { "Selected", "DataSource", "ServerOrPath", "ConnectionString" });
            if (!isInitializing)
            {
                distinctDatasourceTable.Rows[0]["Selected"] = true;
            }
            DatasourceRowsDataTable.Merge(distinctDatasourceTable);
        }
        private void SelectAllDatasourceRows()
        {
            SelectAllRows(DatasourceRowsDataTable, AllDataSourceRowsSelected);
            OnPropertyChanged(nameof(DatasourceRowsDataTable));
        }
        /// <summary>
        /// The six-column projection leaves Selected out, so new model rows start with whatever the
        /// stubbed table gives that column. UniqueModelRows runs only when there are at least two
        /// rows to compare.
        /// </summary>
        private void ModelRowsDataTableSet()
        {
            if (CaseRowsDataTable != null)
            {
                ModelRowsDataTable = SqlHelper.GetStubbedOutDataTable("Models");
                String[] matchColumnNames = new String[] { "ModelName", "ModelDirectory", "DataSource", "ServerOrPath", "UserName", "MachineName" };

                DataView ModelView = new DataView(CaseRowsDataTable);
                var distinctModelTable = ModelView.ToTable(true, matchColumnNames);
                if (distinctModelTable.Rows.Count >= 2)
                {
                    distinctModelTable = UniqueModelRows(distinctModelTable);
                }
                ModelRowsDataTable.Merge(distinctModelTable);
            }
        }
        /// <summary>
        /// Unlike ModelRowsDataTableSet, the projection includes Selected, so the incoming rows
        /// carry their Selected value into the model table.
        /// </summary>
        private void ModelRowsDataTableAddRows(DataTable Table)
        {
            String[] matchColumnNames = new String[] { "Selected", "ModelName", "ModelDirectory", "DataSource", "ServerOrPath", "UserName", "MachineName" };

            DataView ModelView = new DataView(Table);
            var distinctModelTable = ModelView.ToTable(true, matchColumnNames);
            if (distinctModelTable.Rows.Count >= 2)
            {
                distinctModelTable = UniqueModelRows(distinctModelTable);
            }
            ModelRowsDataTable.Merge(distinctModelTable);
        }

        /// <summary>
        /// Builds a key of ServerOrPath, DataSource, ModelDirectory, ModelName, UserName and
        /// MachineName and keeps the first row met for each key, comparing case-insensitively. Rows
        /// whose directories differ only by case, such as C:\Run and c:\run, collapse into one. The
        /// same key shape is built in CaseRowsDataTableSetVisibility.
        /// </summary>
        private DataTable UniqueModelRows(DataTable Table)
        {
            Table.DefaultView.Sort = "ModelDirectory desc";
            DataTable OnlyUniqueModelDirectories = Table.Clone();

            List<String> ExistingModelUniqueDataTables = new List<String>();
            foreach (DataRow r in Table.Select())
            {
                String strNewUniqueModelDirectory = $"{r["ServerOrPath"]}\\{r["DataSource"]}\\{r["ModelDirectory"]}\\{r["ModelName"]}\\{r["UserName"]}\\{r["MachineName"]}";
                if (!ExistingModelUniqueDataTables.Contains(strNewUniqueModelDirectory, StringComparer.OrdinalIgnoreCase))
                {
                    ExistingModelUniqueDataTables.Add(strNewUniqueModelDirectory);

                    OnlyUniqueModelDirectories.Rows.Add(r.ItemArray);
                }
            }
            return OnlyUniqueModelDirectories;
        }

        private void SelectAllModelRows()
        {
            SelectAllRows(ModelRowsDataTable, AllModelRowsSelected);
            OnPropertyChanged(nameof(ModelRowsDataTable));
        }
        /// <summary>
        /// A model row is visible when its DataSource and ServerOrPath match a checked datasource
        /// row. Unchecking a datasource therefore hides its models without unchecking them, and
        /// WhereSelectedAndVisible then ignores them. Nothing happens while either table is null.
        /// </summary>
        private void ModelRowsDataTableSetVisiblity()
        {
            if (DatasourceRowsDataTable == null || ModelRowsDataTable == null)
            {
                return;
            }

            // for each model row, make it visible if ServerOrPath&DataSource is among the selected datasources
            foreach (DataRow r in ModelRowsDataTable.Rows)
            {
                string rowFound = $"DataSource='{EscapeFilterValue(r["DataSource"])}' and ServerOrPath='{EscapeFilterValue(r["ServerOrPath"])}' and {WhereSelected}";
                DataRow[] foundItemRows = DatasourceRowsDataTable.Select(rowFound);
                if (foundItemRows.Length >= 1)
                {
                    r["Visible"] = true;
                }
                else
                {
                    r["Visible"] = false;
                }
            }
        }

        private void SetLastRunCasesVisiblity()
        {
            if (ShowLastRunCasesOnly)
            {
                // Visible rows are copied before the loop below clears every Visible flag, since
                // the copy is the only record of what the earlier filters allowed.
                DataRow[] AllVisibleCaseData = CaseRowsDataTable.Select(WhereVisible);
                DataTable VisibleRowsTable = CaseRowsDataTable.Clone();
                foreach (DataRow r in AllVisibleCaseData)
                {
                    VisibleRowsTable.ImportRow(r);
                }

                foreach (DataRow r in CaseRowsDataTable.Rows)
                {

                    r["Visible"] = false;
                }

                var Database = VisibleRowsTable.DefaultView.ToTable(true, new String[] { "ServerOrPath", "DataSource" });

                // Database is a unique list of {DataSource, ServerOrPath} that were found in VisibleRowsTable
                foreach (DataRow r in Database.Rows)
                {
                    String s = $"ServerOrPath='{EscapeFilterValue(r["ServerOrPath"])}' and DataSource='{EscapeFilterValue(r["DataSource"])}'";

                    // get each case row from within that set of {DataSource, ServerOrPath}
                    DataRow[] SetOfSingleCaseData = VisibleRowsTable.Select(s);

                    // move all those rows(set of {DataSource, ServerOrPath}.Rows) to a new table
                    DataTable SingleDatasourceCaseTable = VisibleRowsTable.Clone();
                    foreach (DataRow r2 in SetOfSingleCaseData)
                    {
                        SingleDatasourceCaseTable.ImportRow(r2);
                    }

                    // note that the case table table does not contain a {DataSource, ServerOrPath} that's seperate from the model {DataSource, ServerOrPath}
                    String[] caseMatchColumnNames = new String[] { "CaseID", "ModelName", "ModelDirectory", "MachineName" };

                    // uniqueRow - are a list unique rows in the set of DatasourceCaseTable, based of of case ID.
                    //The list that | CaseID | DataSource| ServerOrPath | ModelName | ModelDirectory | DateTime
                    //              | 3      | SourceDB  | DBInstance   | Model1    | c:\Users\Model1 | null
                    //              | 7      | SourceDB  | DBInstance   | Model1    | c:\Users\Model1 | null
                    //              | 6      | SourceDB  | DBInstance   | Model2    | c:\Users\Model2 | null
                    // is turned into
                    //              | 3      | SourceDB  | DBInstance   | Model1    | c:\Users\Model1 | null
                    //              | 6      | SourceDB  | DBInstance   | Model2    | c:\Users\Model2 | null
                    foreach (DataRow r3 in SingleDatasourceCaseTable.DefaultView.ToTable(true, caseMatchColumnNames).Rows)
                    {
                        // find visible case based of of unique row caseID | DataSource| ServerOrPath | ModelName | ModelDirectory | MachineName 
                        // IE: Getting the latest date for each case.
                        //     | 3      | SourceDB  | DBInstance   | Model1    | c:\Users\Model1     |
                        //     | 7      | SourceDB  | DBInstance   | Model1    | c:\Users\Model1     |
                        //     | 3      | SourceDB  | DBInstance   | Model1    | c:\Users\Model1_DupDB |   <<this one is at a different path.  so it doesn't match.
                        String UniqueNonDateTimeFilter = $"ServerOrPath='{EscapeFilterValue(r["ServerOrPath"])}' and DataSource='{EscapeFilterValue(r["DataSource"])}' and CaseID = {r3["CaseID"]} and ModelName = '{EscapeFilterValue(r3["ModelName"])}' and ModelDirectory = '{EscapeFilterValue(r3["ModelDirectory"])}' and MachineName = '{EscapeFilterValue(r3["MachineName"])}'";
                        // Rows for the same case, model, directory and machine within one
                        // datasource are sorted newest DateTime first. Given rows dated earlier
                        // and later for case 3, the later one becomes bestRow.
                        DataRow[] UniqueNonDateTimeDataRows = SingleDatasourceCaseTable.Select(UniqueNonDateTimeFilter, "DateTime DESC");

                        DataRow bestRow = UniqueNonDateTimeDataRows.FirstOrDefault();

                        String cnfFilter = $"ServerOrPath='{EscapeFilterValue(r["ServerOrPath"])}' and DataSource='{EscapeFilterValue(r["DataSource"])}' and SolutionId={bestRow["SolutionId"]} and CaseID={bestRow["CaseID"]} and ModelName = '{EscapeFilterValue(bestRow["ModelName"])}' and ModelDirectory = '{EscapeFilterValue(bestRow["ModelDirectory"])}' and MachineName = '{EscapeFilterValue(bestRow["MachineName"])}'";
                        // ImportRow copied the rows, so the Visible flag has to be set on the
                        // matching row of the real case table. SolutionId is added to the filter
                        // to pick exactly the run chosen as bestRow.
                        CaseRowsDataTable.Select(cnfFilter).FirstOrDefault()["Visible"] = true;
                    }

                }
            }

            return;
        }

        /// <summary>
        /// Case visibility is rebuilt from the model rows that are both checked and visible, so it
        /// must run after ModelRowsDataTableSetVisiblity. A case row stays visible only if its
        /// six-part key matches one of those models, ignoring case, and it passes the my-cases
        /// filter; the last-run filter is applied last.
        /// </summary>
        private void CaseRowsDataTableSetVisibility()
        {
            if (ModelRowsDataTable == null || CaseRowsDataTable == null)
            {
                return;
            }

            //ModelData
            DataRow[] SelectedModelDataRows =
                        ModelRowsDataTable.Select(WhereSelectedAndVisible);
            List<string> SelectedModelStringNames = new List<string>();
            foreach (DataRow r in SelectedModelDataRows)
            {
                // The key format
                // (ServerOrPath\DataSource\ModelDirectory\ModelName\UserName\MachineName) must
                // stay identical to the one built for each case row below and in
                // UniqueModelRows. Otherwise no case would match its model.
                SelectedModelStringNames.Add($"{r["ServerOrPath"]}\\{r["DataSource"]}\\{r["ModelDirectory"]}\\{r["ModelName"]}\\{r["UserName"]}\\{r["MachineName"]}");
            }

            string TestString = string.Empty;
            // for each case row, make it visible if ServerOrPath&DataSource and ModelDir/ModelName are in the SelectedModelStringNames  
            foreach (DataRow r in CaseRowsDataTable.Rows)
            {
                TestString = $"{r["ServerOrPath"]}\\{r["DataSource"]}\\{r["ModelDirectory"]}\\{r["ModelName"]}\\{r["UserName"]}\\{r["MachineName"]}";
                if (SelectedModelStringNames.Contains(TestString, StringComparer.OrdinalIgnoreCase))
                {
                    if (ShowMyCasesOnly)
                    {
                        // only show the cases the current user has ran.
                        if ($"{r["UserName"]}" == CurrentUser)
                        {
                            r["Visible"] = true;
                        }
                        else
                        {
                            r["Visible"] = false;
                        }
                    }
                    else
                    {
                        r["Visible"] = true;
                    }
                }
                else
                {
                    r["Visible"] = false;
                }
            }
            SetLastRunCasesVisiblity();
            return;
        }

        /// <summary>
        /// Only the bare file name is kept: picking C:\Other\out.txt stores "out". The report is
        /// always written to the model directory, which is why the user is told when a different
        /// folder was picked. That folder check is a case-sensitive string comparison, so the same
        /// folder typed in other letter case also triggers the message.
        /// </summary>
        public void Browse()
        {
            System.Windows.Forms.SaveFileDialog saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog1.Filter = "All files (*.*)|*.*";
            saveFileDialog1.Title = BelneLia.Pims.Reporting.CaseComparison.Properties.Resources.BrowsePrompt;
            saveFileDialog1.OverwritePrompt = false;
            saveFileDialog1.InitialDirectory = MainModel.ModelDir;
            if (System.Windows.Forms.DialogResult.OK == saveFileDialog1.ShowDialog())
            {
                // trim the path and extension!          
                string SelectedFileName = Path.GetFileNameWithoutExtension(saveFileDialog1.FileName);
                CaseComparisonOutputFilename = SelectedFileName;
                if (!Path.GetDirectoryName(saveFileDialog1.FileName).Equals(MainModel.ModelDir))
                {
                    System.Windows.Forms.MessageBox.Show(BelneLia.Pims.Reporting.CaseComparison.Properties.Resources.ReportSavedInModelFolder, BelneLia.Pims.Reporting.CaseComparison.Properties.Resources.Title, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                }
            }
        }
        /// <summary>
        /// The yyyy.MM.dd.HH.mm stamp uses dots, which are valid in file names, and has minute
        /// resolution, so two defaults made in the same minute are equal.
        /// </summary>
        private string GetDefaultOutputFilename()
        {
            return "Case Comparison " + MainModel.Name + " " + DateTime.Now.ToString("yyyy.MM.dd.HH.mm");
        }
        /// <summary>
        /// Shown modally; after it closes, change notifications for the case and model column lists
        /// let their grids re-read the column settings.
        /// </summary>
        public void ShowHideColumns(object Columns)
        {
            ShowHideColumnsView win = new ShowHideColumnsView(Columns as ColumnListManager);
            win.ShowDialog();
            OnPropertyChanged(nameof(ColumnListCases));
            OnPropertyChanged(nameof(ColumnListModels));
        }
        private void DefaultFileName()
        {
            CaseComparisonOutputFilename = GetDefaultOutputFilename();
        }
        public void OpenModelDirectory()
        {
            Utilities.OpenFolder(MainModel.ModelDir);
        }
        /// <summary>
        /// Removes the datasource row together with every model and case row from that datasource,
        /// then re-evaluates Finish. The filter is built from the clicked row, so every row sharing
        /// its name and path goes.
        /// </summary>
        public void RowDelete(object SelectedRow)
        {
            if (MessageBoxResult.Yes == MessageBox.Show(BelneLia.Pims.Reporting.CaseComparison.Properties.Resources.ConfirmDeleteDatasource, WindowTitle, MessageBoxButton.YesNo))
            {
                Mouse.OverrideCursor = Cursors.Wait;
                DataRowView SelectedRowsRow = (DataRowView)SelectedRow;
                string datasource = SelectedRowsRow["DataSource"].ToString();
                string serverOrPath = SelectedRowsRow["ServerOrPath"].ToString();
                string matchingClause = $"Datasource='{EscapeFilterValue(datasource)}' and ServerOrPath='{EscapeFilterValue(serverOrPath)}'";

                RemoveRowsUpdate(new DataTable[] {
                    DatasourceRowsDataTable,
                    CaseRowsDataTable,
                    ModelRowsDataTable
                    }, matchingClause);

                UpdatedFinishedWorkflow();
                Mouse.OverrideCursor = null;
            }
        }
        /// <summary>
        /// After removal each table's header is resynced. The bool passed to SelectAllRows only
        /// matters during a header click, so here it has no effect and the header is recomputed
        /// from the remaining rows.
        /// </summary>
        private void RemoveRowsUpdate(DataTable[] Tables, string _clause)
        {
            foreach (DataTable datatable in Tables)
            {
                Utility_RemoveRowsLikeThis(datatable, _clause);
                SelectAllRows(datatable, AllDataSourceRowsSelected);
            }
        }
        /// <summary>
        /// Select returns an array of the matching rows, so removing them while iterating does not
        /// disturb the enumeration.
        /// </summary>
        private static void Utility_RemoveRowsLikeThis(DataTable Table, string Clause)
        {
            foreach (DataRow row in Table.Select(Clause))
            {
                Table.Rows.Remove(row);
            }
        }
        /// <summary>
        /// After a single row is toggled, its table's header is recomputed, then model and case
        /// visibility are refreshed. The header of the next table down is recomputed only after
        /// that, because AllVisibleRowsAreSelected counts rows that are visible at that moment.
        /// During a header click (_userSelectsAllRows) the first resync is skipped.
        /// </summary>
        public void RowChecked(object SelectedRow)
        {
            DataRowView SelectedRowsRow = (DataRowView)SelectedRow;
            if (SelectedRowsRow != null && !_userSelectsAllRows)
            {
                SelectAllRows(SelectedRowsRow.DataView.Table, Convert.ToBoolean(SelectedRowsRow.Row["Selected"]));
            }
            ModelRowsDataTableSetVisiblity();
            CaseRowsDataTableSetVisibility();

            if (SelectedRowsRow != null)
            {
                if (SelectedRowsRow.DataView.Table.TableName.Equals(DATASOURCES))
                {
                    SelectAllRows(ModelRowsDataTable, AllModelRowsSelected);
                }
                else if (SelectedRowsRow.DataView.Table.TableName.Equals(MODELS))
                {
                    SelectAllRows(CaseRowsDataTable, AllRowsSelected);
                }
            }
        }
        /// <summary>
        /// Has two modes. During a header click every row, visible or not, gets the Selected value.
        /// Otherwise Selected is ignored and the header is set from the rows: three visible rows
        /// with two checked gives false. Zero visible rows compare 0 with 0 and give true.
        /// </summary>
        private void SelectAllRows(DataTable Table, bool Selected)
        {
            if (Table == null)
                return;

            if (Table.Rows.Count >= 1)
            {
                if (_userSelectsAllRows)
                {
                    foreach (DataRow r in Table.Rows)
                    {
                        r["Selected"] = Selected;
                    }
                }
                else
                {
                    bool allVisibleRowsSelected = AllVisibleRowsAreSelected(Table);

                    _setCheckMarkHeaderOnlyDontUpdate = true;
                    if (CASES == Table.TableName)
                    {
                        AllRowsSelected = allVisibleRowsSelected;
                    }
                    else if (DATASOURCES == Table.TableName)
                    {
                        AllDataSourceRowsSelected = allVisibleRowsSelected;
                    }
                    else if (MODELS == Table.TableName)
                    {
                        AllModelRowsSelected = allVisibleRowsSelected;
                    }
                }

                UpdateNextworkFlowAvailable();
                UpdatedFinishedWorkflow();
                _setCheckMarkHeaderOnlyDontUpdate = false;
            }
            else
            {
                // An empty table always shows an unchecked header.
                _setCheckMarkHeaderOnlyDontUpdate = true;
                if (CASES == Table.TableName)
                {
                    AllRowsSelected = false;
                }
                else if (DATASOURCES == Table.TableName)
                {
                    AllDataSourceRowsSelected = false;
                }
                else if (MODELS == Table.TableName)
                {
                    AllModelRowsSelected = false;
                }
            }
            return;
        }

        /// <summary>
        /// Step 0 needs any checked datasource row. Steps 1 and 2 need a model or case row that is
        /// checked and also visible, so a checked case whose model was unchecked does not count.
        /// Step 3 copies the Finish state. Other indexes leave Next unchanged.
        /// </summary>
        private void UpdateNextworkFlowAvailable()
        {
            DataTable CurrentTable = null;
            switch (SelectedWorkFlowIndex)
            {
                case 0:
                    {
                        CurrentTable = DatasourceRowsDataTable;
                        if (CurrentTable != null && CurrentTable.Select(WhereSelected).Length >= 1)
                        {
                            NextWorkFlowEnabled = true;
                        }
                        else
                        {
                            NextWorkFlowEnabled = false;
                        }
                    }
                    break;
                case 1:
                    {
                        CurrentTable = ModelRowsDataTable;
                        if (CurrentTable != null && CurrentTable.Select(WhereSelectedAndVisible).Length >= 1)
                        {
                            NextWorkFlowEnabled = true;
                        }
                        else
                        {
                            NextWorkFlowEnabled = false;
                        }
                    }
                    break;
                case 2:
                    {
                        CurrentTable = CaseRowsDataTable;
                        if (CurrentTable != null && CurrentTable.Select(WhereSelectedAndVisible).Length >= 1)
                        {
                            NextWorkFlowEnabled = true;
                        }
                        else
                        {
                            NextWorkFlowEnabled = false;
                        }
                    }
                    break;
                case 3:
                    //finished.       
                    {
                        if (FinishedWorkFlowEnabled)
                        {
                            NextWorkFlowEnabled = true;
                        }
                        else
                        {
                            NextWorkFlowEnabled = false;
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Hidden rows are ignored on both sides, so a checked row hidden by its datasource or
        /// model neither sets nor clears the header.
        /// </summary>
        private bool AllVisibleRowsAreSelected(DataTable Table)
        {
            return Table.Select(WhereVisible).Length == Table.Select(WhereSelectedAndVisible).Length;
        }

        /// <summary>
        /// Runs only when the header was clicked, not when code set it in header-only mode; raising
        /// _userSelectsAllRows is what makes SelectAllRows write to every row.
        /// </summary>
        private void AllRowsSelectedSecondStep(DataTable Table, bool Select)
        {
            if (_setCheckMarkHeaderOnlyDontUpdate == false)
            {
                _userSelectsAllRows = true;
                SelectAllRows(Table, Select);
                _userSelectsAllRows = false;
            }
        }
        /// <summary>
        /// Copies the current AllReportSectionsSelected value onto every top-level section and
        /// cascades it to their children, then refreshes the summary text.
        /// </summary>
        private void TreeHeaderSelected()
        {
            updatingHeader = true;
            if (ReportSections != null)
            {
                foreach (ISelectableItem topLevelItem in ReportSections)
                {
                    topLevelItem.IsSelected = AllReportSectionsSelected;
                    UpdateAllChildren(topLevelItem);
                }
            }
            updatingHeader = false;
            OnPropertyChanged(nameof(ReportSectionsSelected));
        }

        /// <summary>
        /// Only top-level nodes are counted: with six sections and five checked the header becomes
        /// false. Children of COSTS &amp; PRICES affect this only through their parent's state.
        /// </summary>
        private void UpdateTreeHeaderCheckbox()
        {
            // make sure that the header's checkbox is not impacted
            if (updatingHeader == false && ReportSections != null)
            {
                int TotalNodes = ReportSections.Count;
                int TotalCheckedNode = ReportSections.Count(x => x.IsSelected == true);
                AllReportSectionsSelected = TotalNodes == TotalCheckedNode;
            }
        }

        /// <summary>
        /// The static SelectableItem.UpdatingChild counter is raised while children are assigned
        /// and lowered after. Direct children take the node's state. Grandchildren are not assigned
        /// here; each grandchild's own children take that grandchild's state through the recursive
        /// call.
        /// </summary>
        private void UpdateAllChildren(ISelectableItem Node)
        {
            SelectableItem.UpdatingChild++;
            bool parentIsSelected = Node.IsSelected;
            if (Node.Children != null)
            {
                foreach (ISelectableItem child in Node.Children)
                {
                    child.IsSelected = parentIsSelected;
                    if (child.Children != null)
                    {
                        foreach (ISelectableItem grandChild in child.Children)
                        {
                            UpdateAllChildren(grandChild);
                        }
                    }
                }
            }
            SelectableItem.UpdatingChild--;
        }

        /// <summary>
        /// A parent counts as selected only when all its children are: with three children and two
        /// checked, the parent is set to false. The tree header is then recomputed from the
        /// top-level nodes.
        /// </summary>
        private void UpdateParent(SelectableItem Node)
        {
            SelectableItem.UpdatingParent++;
            if (Node.Parent != null)
            {
                int TotalNodes = Node.Parent.Children.Count;
                int TotalCheckedNode = Node.Parent.Children.Count(x => x.IsSelected == true);

                Node.Parent.IsSelected = TotalNodes == TotalCheckedNode;
            }
            SelectableItem.UpdatingParent--;

            UpdateTreeHeaderCheckbox();
        }
        #endregion

        #region WorkFlow
        public int WorkFlowItemsCount
        {
            get; set;
        }
        public string[] WorkflowStepNames
        {
            get;
            set;
        }

        public bool[] WorkflowNextAvailable
        {
            get;
            set;
        }
        /// <summary>
        /// Moves by Idx and wraps around at both ends. With four steps, moving forward from index 3
        /// gives 0, and moving back from 0 gives 3.
        /// </summary>
        private void ChangeWorkFlowItem(int Idx)
        {
            int NewIndex = SelectedWorkFlowIndex + Idx;
            if (NewIndex >= WorkFlowItemsCount)
            {
                NewIndex = 0;
            }
            else if (NewIndex < 0)
            {
                NewIndex = WorkFlowItemsCount - 1;
            }

            SelectedWorkFlowIndex = NewIndex;
            UpdateVisbility();
            UpdatedFinishedWorkflow();
        }
        private void PreviousWorkFlow()
        {
            ChangeWorkFlowItem(-1);
            UpdateNextworkFlowAvailable();
        }

        private void NextWorkFlow()
        {
            ChangeWorkFlowItem(1);
        }

        /// <summary>
        /// All three buttons are disabled while the report is built and re-enabled afterwards
        /// regardless of their earlier state; CreateCaseComparisonReport handles its own
        /// exceptions, so the lines after the await still run.
        /// </summary>
        private async Task FinishedWorkFlow()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            PreviousWorkFlowEnabled = FinishedWorkFlowEnabled = NextWorkFlowEnabled = false;
            await CreateCaseComparisonReport();
            PreviousWorkFlowEnabled = FinishedWorkFlowEnabled = NextWorkFlowEnabled = true;
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// With four steps, index 0 hides Previous, indexes 1 and 2 show both, and index 3 hides
        /// Next. Finish is visible on every step; whether it can be pressed is decided by
        /// UpdatedFinishedWorkflow.
        /// </summary>
        private void UpdateVisbility()
        {
            if (SelectedWorkFlowIndex == 0)
            {
                PreviousWorkFlowVisible = false;
                NextWorkFlowVisible = true;
            }
            else if (SelectedWorkFlowIndex > 0 && SelectedWorkFlowIndex < (WorkFlowItemsCount - 1))
            {
                PreviousWorkFlowVisible = true;
                NextWorkFlowVisible = true;
            }
            else if (SelectedWorkFlowIndex == (WorkFlowItemsCount - 1))
            {
                PreviousWorkFlowVisible = true;
                NextWorkFlowVisible = false;
            }
            FinishedWorkFlowVisible = true;
        }
        /// <summary>
        /// Finish needs a non-empty file name, at least one selected section, at least one output
        /// format, and at least one checked and visible row in each of the three tables. The name
        /// is measured without its extension, so ".txt" counts as empty. Sections count top-level
        /// nodes plus checked COSTS &amp; PRICES children. With no filename setting, Finish is left
        /// as it was and only Next is refreshed.
        /// </summary>
        private void UpdatedFinishedWorkflow()
        {
            if (CaseComparisonOutputFilename != null)
            {
                int FilenameLength = Path.GetFileNameWithoutExtension(CaseComparisonOutputFilename).Length;
                int TopLevelSelected = (ReportSections != null) ? ReportSections.Count(x => x.IsSelected == true) : 0;
                int NestedLevelSelected = ReportSections != null ? ReportSections.FirstOrDefault(x => x.NodeName == "COSTS & PRICES").Children.Count(z => z.IsSelected == true) : 0;

                int TotalSectionsSelected = TopLevelSelected + NestedLevelSelected;

                bool atLeastOneOutputFormatIsSelected = OutputCheckboxHtml || OutputCheckboxXls || OutputCheckboxText;
                if (atLeastOneOutputFormatIsSelected)
                    OpenOutputFileCheckboxEnabled = true;
                else
                    OpenOutputFileCheckboxEnabled = false;

                if (FilenameLength >= 1 && TotalSectionsSelected >= 1 && atLeastOneOutputFormatIsSelected
                    && CaseRowsDataTable != null && CaseRowsDataTable.Select(WhereSelectedAndVisible).Length >= 1
                    && ModelRowsDataTable != null && ModelRowsDataTable.Select(WhereSelectedAndVisible).Length >= 1
                    && DatasourceRowsDataTable != null && DatasourceRowsDataTable.Select(WhereSelectedAndVisible).Length >= 1)
                {
                    FinishedWorkFlowEnabled = true;
                }
                else
                {
                    FinishedWorkFlowEnabled = false;
                }
            }
            UpdateNextworkFlowAvailable();
        }

        /// <summary>
        /// The text is the resource for all sections when the header is checked. Otherwise each
        /// checked top-level name is listed, and COSTS &amp; PRICES appears only through its
        /// checked children as "COSTS &amp; PRICES.child". The trailing "; " is kept, e.g.
        /// "UTILITIES; COSTS &amp; PRICES.Fuel; ".
        /// </summary>
        private String ReportSectionsSelectedText()
        {
            String ReportSectionsSelectedText = String.Empty;
            String SelectedSection = String.Empty;
            if (ReportSections != null)
            {
                if (AllReportSectionsSelected)
                {
                    ReportSectionsSelectedText = Resources.AllSections;
                }
                else
                {
                    foreach (ISelectableItem reportSectionItem in ReportSections)
                    {
                        if (reportSectionItem.IsSelected
                            ||
                            "COSTS & PRICES" == reportSectionItem.NodeName)
                        {
                            if ("COSTS & PRICES" != reportSectionItem.NodeName)
                            {
                                SelectedSection = reportSectionItem.NodeName;
                                ReportSectionsSelectedText += SelectedSection + "; ";
                            }
                            else
                            {
                                foreach (var subSectionItem in reportSectionItem.Children.Where(x => x.IsSelected == true))
                                {
                                    SelectedSection = "COSTS & PRICES." + subSectionItem.NodeName;
                                    ReportSectionsSelectedText += SelectedSection + "; ";
                                }
                            }
                        }
                    }
                }
            }
            return ReportSectionsSelectedText;
        }

        /// <summary>
        /// Returns an element named after the format, holding one element named after the report
        /// class. That element has ReportOn, Filename, Type and FILEEXT attributes, with a
        /// SOLUTION_STATUS child first and one child per selected section. Type carries
        /// CalculationTypeSetting only when daily rates are enabled, which happens only for
        /// multi-period models.
        /// </summary>
        private XElement GetReportSection(ReportFormatType ReportFormat)
        {
            String ReportType = string.Empty;
            if (DailyRatesEnabled)
            {
                ReportType = CalculationTypeSetting;
            }
            String ReportFileExtenstion = "";
            if (ReportFormatType.ExcelSpreadSheets == ReportFormat)
            {
                ReportFileExtenstion = ExcelExtension.ToString();
            }

            string reportClass = "";
            switch (ReportFormat)
            {
                case ReportFormatType.ExcelSpreadSheets:
                    {
                        reportClass = "PimsReporting.CaseComparison.CCSimpleExcelReport";
                        break;
                    }
                case ReportFormatType.HtmlReports:
                    {
                        reportClass = "PimsReporting.CaseComparison.CCSimpleHtmlReport";
                        break;
                    }
                case ReportFormatType.TextReports:
                    {
                        reportClass = "PimsReporting.CaseComparison.CCSimpleTextReport";
                        break;
                    }
            }
            XElement ReportFormatElement =
                new XElement(ReportFormat.ToString());

            XElement ReportSectionElement = new XElement(reportClass,
                new XAttribute("ReportOn", 1),
                new XAttribute("Filename", CaseComparisonOutputFilename),
                new XAttribute("Type", ReportType),
                new XAttribute("FILEEXT", ReportFileExtenstion));

            ReportFormatElement.Add(ReportSectionElement);
            ReportSectionElement.Add(
                new XElement("SOLUTION_STATUS",
                    new XAttribute("ReportSectionOn", 1)));

            foreach (ISelectableItem ReportSectionItem in ReportSections)
            {
                if (ReportSectionItem.IsSelected ||
                   "COSTS & PRICES" == ReportSectionItem.NodeName)
                {
                    if ("COSTS & PRICES" != ReportSectionItem.NodeName)
                    {
                        // XML does not allow " " or "&". And there is no error reporting, so pre-process the expecting xml output and replace with "_" and "_and_".
                        String ReportSectionItemNodeName = ReportSectionItem.NodeName.Replace(' ', '_');

                        // For MultiPeriodPlant and MultiPlant models the PRODUCT SALES section is
                        // written as PRODUCT_SALES_G instead of PRODUCT_SALES.
                        if (ModelType.MultiPeriodPlant == MainModel.ModelType ||
                            ModelType.MultiPlant == MainModel.ModelType)
                        {
                            if ("PRODUCT SALES" == ReportSectionItem.NodeName)
                            {
                                ReportSectionItemNodeName += "_G";
                            }
                        }

                        ReportSectionElement.Add
                            (new XElement(ReportSectionItemNodeName, new XAttribute("ReportSectionOn", 1)));
                    }
                    else
                    {
                        // Only the Excel section gets an element for the COSTS & PRICES parent
                        // itself, named COSTS__AND__PRICES: the space and the ampersand are each
                        // replaced, which gives the double underscores.
                        if (ReportFormatType.ExcelSpreadSheets == ReportFormat)
                        {
                            ReportSectionElement.Add
                                (new XElement(ReportSectionItem.NodeName.Replace(' ', '_').Replace("&", "_AND_"), new XAttribute("ReportSectionOn", 1)));
                        }

                        foreach (ISelectableItem subItem in ReportSectionItem.Children.Where(x => x.IsSelected == true))
                        {
                            // XML does not allow " " or "&". And there is no error reporting, so pre-process the expecting xml output and replace with "_" and "_and_".
                            String SectionName = "COSTS & PRICES".Replace(' ', '_').Replace("&", "_and_")
                                + "." + subItem.NodeName.Replace(' ', '_').Replace("&", "_and_");

                            if (ModelType.MultiPeriodPlant == MainModel.ModelType || ModelType.MultiPlant == MainModel.ModelType)
                            {
                                if ("PRODUCT SALES" == subItem.NodeName)
                                {
                                    SectionName += "_G";
                                }
                            }
                            ReportSectionElement.Add(new XElement(SectionName,
                                new XAttribute("ReportSectionOn", 1)));
                        }
                    }
                }
            }            

            return ReportFormatElement;
        }

        /// <summary>
        /// The file holds an AllPlants root with a ReportConfiguration element whose PlantType is
        /// Global for multi-plant models and Local otherwise, followed by one section per checked
        /// format in the order HTML, Excel, text. Save throws on failure, so the return value is
        /// always true; errors surface in CreateCaseComparisonReport's catch.
        /// </summary>
        private bool WriteCaseComparisonConfigFile(String ConfigFilename)
        {
            bool ConfigFileCreated = true;
            String PlantType = "Local";

            if (ModelType.MultiPlant == MainModel.ModelType ||
                ModelType.MultiPeriodPlant == MainModel.ModelType)
            {
                PlantType = "Global";
            }

            XDocument document = new XDocument
                (
                    new XDeclaration("1.0", "utf-16", "no"),
                    new XComment("Created by " + WindowTitle)
                );

            XElement AllPlants = new XElement(XmlType.AllPlants.ToString());
            document.Add(AllPlants);

            XElement ReportConfigurationElement =
                new XElement(XmlType.ReportConfiguration.ToString(), new XAttribute(XmlType.PlantType.ToString(), PlantType));
            AllPlants.Add(ReportConfigurationElement);

            if (OutputCheckboxHtml)
            {
                ReportConfigurationElement.Add(
                    GetReportSection(ReportFormatType.HtmlReports));
            }
            if (OutputCheckboxXls)
            {
                ReportConfigurationElement.Add(
                    GetReportSection(ReportFormatType.ExcelSpreadSheets));
            }
            if (OutputCheckboxText)
            {
                ReportConfigurationElement.Add(
                    GetReportSection(ReportFormatType.TextReports));
            }

            document.Save(Path.Combine(MainModel.ModelDir, ConfigFilename));

            return ConfigFileCreated;
        }
        /// <summary>
        /// Groups checked, visible case rows by connection string. Rows (A, case 3, solution 1),
        /// (B, 5, 1) and (A, 7, 1) give "A^3:1;7:1;|B^5:1;|": each group is the key, a caret, then
        /// CaseID:SolutionId pairs ending in semicolons, with a bar after every group.
        /// </summary>
        private String GetConnectionGroup()
        {
            Dictionary<string, List<string>> connectionGroups = new Dictionary<string, List<string>>();

            foreach (DataRow row in CaseRowsDataTable.Select(WhereSelectedAndVisible))
            {
                String TempConnectionString = row["ConnectionString"].ToString();
                if (!connectionGroups.ContainsKey(TempConnectionString))
                {
                    string caseAndSolution = $"{Convert.ToInt32(row["CaseID"])}:{Convert.ToInt32(row["SolutionId"])};";

                    List<string> l = new List<string>();
                    l.Add(caseAndSolution);
                    connectionGroups.Add(TempConnectionString, l);
                }
                else
                {
                    string caseAndSolution = $"{Convert.ToInt32(row["CaseID"])}:{Convert.ToInt32(row["SolutionId"])};";
                    connectionGroups[TempConnectionString].Add(caseAndSolution);
                }
            }

            // abc^10:3;12:3;23:3;29:3;35:3|lmn:3;7:3;16:3;19:3;30:3|xyz:3;6:3;16:3;19:3;28:3
            StringBuilder sb = new StringBuilder();
            foreach (var x in connectionGroups)
            {
                sb.Append($"{x.Key}{'^'}");
                foreach (var z in x.Value)
                {
                    sb.Append(z);
                }
                sb.Append('|');
            }

            return sb.ToString();
        }
        /// <summary>
        /// The configuration file has a fixed name in the model directory and is rewritten on each
        /// run before ReportGenerator is told to read it. Progress messages reach StatusMessage
        /// through NotifyProgress, and the handler is always removed in finally so repeated runs do
        /// not stack subscriptions.
        /// </summary>
        private async Task CreateCaseComparisonReport()
        {
            ReportGenerator _pimsReporting = new ReportGenerator(PimsReporting.Apps.CCW);
            try
            {
                WriteCaseComparisonConfigFile("PimsCaseComparisonReport.xml");
                _pimsReporting.SetReportConfigXml(Path.Combine(MainModel.ModelDir, "PimsCaseComparisonReport.xml"), false);
                _pimsReporting.SetSelectCommandTimeout(MainModel.SelectStmtTimeout);
                _pimsReporting.SetBasis(MainModel.IsVolBasis);
                _pimsReporting.SetUomText(MainModel.UomText);
                _pimsReporting.SetUomTextGas(MainModel.UomTextGas);

                // in case model has a default save/load settings to other directory
                _pimsReporting.WorkingDirectory = MainModel.ModelDir;

                _pimsReporting.NotifyProgressEvent += NotifyProgress;

                // The case table is read here on the UI thread; the worker only gets the string.
                string connectionGroup = GetConnectionGroup();
                await Task.Run(() =>
                {
                    _pimsReporting.CreateCCReports(connectionGroup);
                });
                // Both .xls and .xlsx are tried for Excel output, so whichever extension the
                // generator wrote is opened. Each file is started only if its format was checked
                // and the file exists.
                if (OpenOutputCheckbox == true)
                {
                    string fullPathFile = "";
                    fullPathFile = Path.Combine(MainModel.ModelDir, CaseComparisonOutputFilename) + $".{FileExtension.htm}";
                    if (OutputCheckboxHtml && File.Exists(fullPathFile))
                        Process.Start(fullPathFile);

                    fullPathFile = Path.Combine(MainModel.ModelDir, CaseComparisonOutputFilename) + $".{FileExtension.txt}";
                    if (OutputCheckboxText && File.Exists(fullPathFile))
                        Process.Start(fullPathFile);

                    fullPathFile = Path.Combine(MainModel.ModelDir, CaseComparisonOutputFilename) + $".{FileExtension.xls}";
                    if (OutputCheckboxXls && File.Exists(fullPathFile))
                        Process.Start(fullPathFile);

                    fullPathFile = Path.Combine(MainModel.ModelDir, CaseComparisonOutputFilename) + $".{FileExtension.xlsx}";
                    if (OutputCheckboxXls && File.Exists(fullPathFile))
                        Process.Start(fullPathFile);
                }
            }
            catch (Exception ex)
            {

                // The generator's database reader is closed before the error, with its inner
                // exception messages, is shown.
                _pimsReporting.CloseDatabaseReader();
                String SumAllInnerExceptionMessages = "";
                for (Exception EndInnerException = ex.InnerException; EndInnerException != null; EndInnerException = EndInnerException.InnerException)
                {
                    SumAllInnerExceptionMessages += EndInnerException.Message + "\n";
                }
                MessageBox.Show(ex.Message + "\n\n" + SumAllInnerExceptionMessages, WindowTitle);
            }
            finally
            {

                _pimsReporting.NotifyProgressEvent -= NotifyProgress;
            }
        }

        /// <summary>
        /// The numeric status is ignored; only the message text is shown.
        /// </summary>
        public void NotifyProgress
            (int status, String Message)
        {
            StatusMessage = Message;
        }
        #endregion
        /// <summary>
        /// The step list is used in the log line, so a null list throws before anything else. The
        /// settings store is created before Initialize because Initialize reads it, and the
        /// SelectableItem hooks are assigned before Initialize creates the section items. A failed
        /// Initialize throws InvalidOperationException.
        /// </summary>
        public WizardViewModel(string WindowTitle, String ModelDirectory, String ModelName, string ConnectionString, String[] WorkflowStepList)
        {


            _outputLogfilePathFile = Path.Combine(ModelDirectory, _mainLogFilename);
            _logging = LoggingFactory.CreateLogger(_outputLogfilePathFile);

            _aspenInstallRoot = Utilities.AspenX86InstallRoot();

            String LoggerMsg = ModelName + "; " +ModelDirectory+ "; " +String.Join(",", WorkflowStepList);


            _logging.LogMsg(LoggerMsg);


            StatusMessage = ModelDirectory;
            this.WindowTitle = WindowTitle;
            this.CaseViewEnabled = false;// show - hide the extra columns

            SelectableItem.Update = UpdatedFinishedWorkflow;
            SelectableItem.CheckMyChildren = UpdateAllChildren;
            SelectableItem.UpdateParent = UpdateParent;

            _settings = SettingsFactory.CreateSettingsManager(Path.Combine(ModelDirectory, CcSettingsFileName));
            if (!Initialize(ModelDirectory, ModelName, ConnectionString))
            {
                throw new System.InvalidOperationException();
            }

            WorkflowStepNames = WorkflowStepList;
            WorkFlowItemsCount = WorkflowStepList.Length;
            WorkflowNextAvailable = new bool[WorkFlowItemsCount];
            SelectedWorkFlowIndex = 0;
            PreviousWorkFlowEnabled = true;
            UpdateVisbility();
            OpenModelEnabled = false;
            DefaultFileNameEnabled = false;
            CaseViewEnabled = true;
            // Daily rates are enabled just long enough to select that option, then the enabled
            // flag is restored. Single-period models therefore end with the option selected but
            // disabled, and CalculationTypeSetting still returns "" for them.
            bool oldDailyValue = DailyRatesEnabled;
            DailyRatesEnabled = true;
            DailyRatesSelected = true;
            OnPropertyChanged(nameof(CalculationTypeSetting));
            DailyRatesEnabled = oldDailyValue;
        }
        private WizardViewModel()
        {

        }
        /// <summary>
        /// Selections are persisted when the wizard window closes. Connection strings go in
        /// encrypted and comma-joined, together with the section list and JSON lists of the checked
        /// datasources, models and cases. This runs only once case data exists.
        /// </summary>
        public void SaveSelections()
        {
            if (_settings == null || CaseRowsDataTable == null)
            {
                return;
            }

            Crypto _crypto = new Crypto();

            // Every distinct connection string in the case table is stored, checked or not, so all
            // loaded datasources are reopened next time. Each one goes through EcryptString before
            // the comma join that InitializeConnections splits again.
            _settings[SELECTED_CONNECTIONS] =
                string.Join(",", CaseRowsDataTable.DefaultView.ToTable(true, "ConnectionString").AsEnumerable().Select(x => _crypto.EcryptString(x["ConnectionString"].ToString(), ENCRYPTION_KEY)).ToArray());

            _settings[REPORT_SECTIONS_SELECTED_LIST] = CurrentReportSectionSelected();

            // An empty string is stored when nothing is checked; the matching Initialize method
            // reads that back as no selection.
            _settings[SELECTED_DATASOURCES] = CreateJsonStringForSourceData(DatasourceRowsDataTable, SELECTED_DATASOURCES);

            _settings[SELECTED_MODELS] = CreateJsonStringForSourceData(ModelRowsDataTable, SELECTED_MODELS);

            _settings[SELECTED_CASES] = CreateJsonStringForSourceData(CaseRowsDataTable, SELECTED_CASES);


            _settings.Save($"{WindowTitle} {DateTime.Now.ToUniversalTime()} UTC");
        }
        /// <summary>
        /// Raised through OnClosingRequest so a listener can close the window; no code in this
        /// class calls it.
        /// </summary>
        public event EventHandler ClosingRequest;
        /// <summary>
        /// Does nothing when no handler is attached; otherwise it passes this instance and
        /// EventArgs.Empty.
        /// </summary>
        protected void OnClosingRequest()
        {
            if (ClosingRequest != null)
                ClosingRequest(this, EventArgs.Empty);
        }
    }
}
