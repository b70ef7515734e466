/*
 * Hosts a screen where the user enters an order key, sees the matching sales order lines, and for
 * the selected line sees its warp and weft yarns in two grids. Either yarn list can then be
 * written to an Excel sheet. SetUp must run first: it takes the connection, parameter set and
 * proxy from the shared dictionary and builds the data helper m_Data. Window_Loaded creates the
 * dwUI row that btnQuery_Click fills and hands to m_Data. Every result is merged into setUI, which
 * is cleared on each query, gets its yarn tables on each selection, and is the source of both
 * Excel reports.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Data.OracleClient;

using ReflectionStudio.Core.Events;

namespace WPFExcelReport
{
    /// <summary>
    /// Interaction logic for DSTREQYARN.xaml
    /// </summary>
    public partial class DSTREQYARN : ReflectionStudio.Components.UserControls.DocumentBase
    {
        public OracleCommand orlReadCommand = new OracleCommand();

        public OracleConnection OracleDB;
        public IntexReptServBLClient proxy;
        private Dictionary<string, object> dicParamater;

        public DataSet setUI = new DataSet();
        public DataSet dsResult;
        private DSTREQYARNData m_Data;
        private DSTREQYARNData m_DataX;

        private string fromdate = "";
        private string enddate = "";

        public DataSet dsParamaters;
        public DataRow dwABPOS;
        public DataRow dwVKPOS;
        public INTEX.DataBase.Tools.INTEXDBC INTEXDBC;

        DataRow dwUI;
        DataTable tableUI;
        public DSTREQYARN()
        {
            InitializeComponent();
            Name = "经纬纱流转卡";
        }

        /// <summary>
        /// Reads the "OracleDB", "dsParamaters" and "proxy" entries by key, so each must be present
        /// and hold the cast type, or the call throws. The dictionary is kept because the report
        /// buttons pass it on to new data and report objects.
        /// </summary>
        public override void SetUp(Dictionary<string, object> dicParamater)
        {
            base.SetUp(dicParamater);
            InitializeComponent();
            this.dicParamater = dicParamater;
            OracleDB = (OracleConnection)dicParamater["OracleDB"];
            dsParamaters = (DataSet)dicParamater["dsParamaters"];
            proxy = (IntexReptServBLClient)dicParamater["proxy"];

            orlReadCommand = OracleDB.CreateCommand();
            orlReadCommand.Parameters.Add("OrdNum", OracleType.NVarChar).Value = "";

            m_Data = new DSTREQYARNData();
            m_Data.OracleDB = OracleDB;
            m_Data.proxy = proxy;

            INTEXDBC = new INTEX.DataBase.Tools.INTEXDBC(OracleDB, proxy);

            // The table only gives dwUI its shape: one ARTICLE column for the query key.
            tableUI = new DataTable("UIData");
            tableUI.Columns.Add("ARTICLE", typeof(string));
        }

        private void InitDataBinding()
        {
        }

        /// <summary>
        /// The row created here is reused by every later query, and each query overwrites its
        /// ARTICLE value.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                dwUI = tableUI.NewRow(); // Prepare to Receive UI Data

                InitDataBinding();
                this.txtARTICLE.Focus();
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        private void btnQuery_Click(object sender, EventArgs e)
        {
            try
            {
                // Clearing every table first keeps order lines and yarn tables from the previous
                // query out of the new result. AcceptChanges then leaves the set with no pending
                // changes.
                setUI.Clear();
                setUI.AcceptChanges();
                string strart = txtARTICLE.Text.Trim();

                // An empty box is sent as "AAA", so the key inserted into the SQL is never blank.
                if (strart == "")
                {
                    strart = "AAA";
                }

                dwUI["ARTICLE"] = strart;
                DataSet workDataSet = m_Data.BuildDSTREQYARNData(dwUI);
                setUI.Merge(workDataSet);

                // Only the VKPOS table is shown here. Selecting one of its rows triggers the yarn
                // reload.
                MasterDg.DataContext = setUI.Tables["VKPOS"];
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        /// <summary>
        /// Builds a fresh data helper from the shared dictionary only to get an exAgent, hides that
        /// Excel instance, and writes the warp sheet from setUI. The report reads the first
        /// WARPYARN row, so a line must have been selected and have at least one warp yarn.
        /// </summary>
        private void btnWARP_Click(object sender, RoutedEventArgs e)
        {

            m_DataX = new DSTREQYARNData(dicParamater);
            m_DataX.exAgent._app.Visible = false;
            m_DataX.OracleDB = OracleDB;
            m_DataX.proxy = proxy;
            DSTREQYARNReport report = new DSTREQYARNReport(dicParamater);
            report.dsSource = setUI;
            report.PrintType = "OpenExcel";
            report.exAgent = m_DataX.exAgent;
            report.WriteExcelReport("EXCEL");
        }

        /// <summary>
        /// Same steps as btnWARP_Click, but WriteExcel fills the weft sheet and needs at least one
        /// WEFTYARN row.
        /// </summary>
        private void btnWEFT_Click(object sender, RoutedEventArgs e)
        {

            m_DataX = new DSTREQYARNData(dicParamater);
            m_DataX.exAgent._app.Visible = false;
            m_DataX.OracleDB = OracleDB;
            m_DataX.proxy = proxy;
            DSTREQYARNReport report = new DSTREQYARNReport(dicParamater);
            report.dsSource = setUI;
            report.PrintType = "OpenExcel";
            report.exAgent = m_DataX.exAgent;
            report.WriteExcel("EXCEL");
        }

        private void txtART_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Null sender and arguments are safe to pass because btnQuery_Click reads neither.
            if (e.Key != System.Windows.Input.Key.Return) return;
            btnQuery_Click(null, null);
        }

        private void MasterDg_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            try
            {
                // A pure deselection adds nothing, so the method returns and the yarn grids stay
                // as they are. Otherwise only the first added row is used, and it is kept in
                // dwVKPOS.
                if (e.AddedItems.Count == 0) return;
                DataRowView dv = e.AddedItems[0] as DataRowView;
                dwVKPOS = dv.Row;
                ReloadYARN(dwVKPOS);
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }

        }

        private void ReloadYARN(DataRow dwVKPOS)
        {

            // Both yarn tables are emptied before the merge, so rows of the previously selected
            // line do not stay beside the new ones. The Contains checks cover the first selection,
            // when neither table exists yet.
            if (setUI.Tables.Contains("WARPYARN"))
            {
                setUI.Tables["WARPYARN"].Clear();
                setUI.AcceptChanges();
            }

            if (setUI.Tables.Contains("WEFTYARN"))
            {
                setUI.Tables["WEFTYARN"].Clear();
                setUI.AcceptChanges();
            }

            // Both lookups match on this row's ARTICLE, which GetVKPOS built as article and colour
            // joined by a hyphen.
            DataSet dsResult = m_Data.GetWARPYARN(dwVKPOS);
            setUI.Merge(dsResult);

            dsResult = m_Data.GetWEFTYARN(dwVKPOS);
            setUI.Merge(dsResult);

            dlgWARPYARN.DataContext = setUI.Tables["WARPYARN"];
            dlgWEFTYARN.DataContext = setUI.Tables["WEFTYARN"];
        }
    }
}
