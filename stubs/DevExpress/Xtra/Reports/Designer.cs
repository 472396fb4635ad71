// Stand-in for DevExpress's report renderer (designer part): a plain report designer window. It
// lists the report's bands and controls, edits the selected one in a property grid, adds a label
// bound to a field picked from the data source's field list, deletes controls, previews the laid-out
// pages, and saves the report as a template (ReportTemplate's XML) to the designer's file name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraReports.UI;

namespace DevExpress.XtraReports.UserDesigner
{
    public enum DesignDockPanelType
    {
        FieldList
    }

    /// <summary>A designer service that gives report types; handed to the designer only.</summary>
    public class ReportTypeService
    {
    }

    public class XRDesignMdiController
    {
        private readonly XRDesignForm _form;

        internal XRDesignMdiController(XRDesignForm pForm)
        {
            _form = pForm;
        }

        /// <summary>The plain designer asks for no services.</summary>
        public void AddService(Type serviceType, object serviceInstance)
        {
        }

        public void OpenReport(XtraReport report)
        {
            _form.Open(report);
        }
    }

    public class XRDesignPanel
    {
        /// <summary>The template file that saving writes.</summary>
        public string FileName { get; set; }
    }

    public class DesignDockPanel
    {
        private readonly Control _panel;

        internal DesignDockPanel(Control pPanel)
        {
            _panel = pPanel;
        }

        public void Show()
        {
            _panel.Visible = true;
        }
    }

    /// <summary>The designer's panels; the field list is its only one.</summary>
    public class XRDesignDockManager
    {
        private readonly DesignDockPanel _fieldList;

        internal XRDesignDockManager(DesignDockPanel pFieldList)
        {
            _fieldList = pFieldList;
        }

        public DesignDockPanel this[DesignDockPanelType panelType] => _fieldList;
    }

    public class XRDesignForm : Form
    {
        private readonly TreeView _structure = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
        private readonly PropertyGrid _properties = new PropertyGrid { Dock = DockStyle.Fill };
        private readonly TreeView _fields = new TreeView { Dock = DockStyle.Right, Width = 260, Visible = false };
        private XtraReport _report;

        public XRDesignForm()
        {
            Text = "Vorlage bearbeiten";
            Size = new Size(1100, 750);
            StartPosition = FormStartPosition.CenterScreen;
            DesignMdiController = new XRDesignMdiController(this);
            ActiveDesignPanel = new XRDesignPanel();
            DesignDockManager = new XRDesignDockManager(new DesignDockPanel(_fields));

            var vSplit = new SplitContainer { Dock = DockStyle.Fill };
            Load += (pS, pE) => vSplit.SplitterDistance = 350;
            vSplit.Panel1.Controls.Add(_structure);
            vSplit.Panel2.Controls.Add(_properties);
            var vToolBar = new ToolStrip();
            vToolBar.Items.Add("Speichern", null, (pS, pE) => Save(false));
            vToolBar.Items.Add("Speichern unter...", null, (pS, pE) => Save(true));
            vToolBar.Items.Add("Vorschau", null, (pS, pE) => ShowPreview());
            vToolBar.Items.Add("Feld einfügen", null, (pS, pE) => AddField(_fields.SelectedNode));
            vToolBar.Items.Add("Löschen", null, (pS, pE) => DeleteSelected());
            Controls.Add(vSplit);
            Controls.Add(_fields);
            Controls.Add(vToolBar);

            _structure.AfterSelect += (pS, pE) => _properties.SelectedObject = pE.Node?.Tag;
            _properties.PropertyValueChanged += (pS, pE) => RefreshStructure(_properties.SelectedObject);
            _fields.NodeMouseDoubleClick += (pS, pE) => AddField(pE.Node);
        }

        public XRDesignMdiController DesignMdiController { get; }
        public XRDesignPanel ActiveDesignPanel { get; }
        public XRDesignDockManager DesignDockManager { get; }

        internal void Open(XtraReport pReport)
        {
            _report = pReport;
            Text = "Vorlage bearbeiten - " + (pReport.DisplayName ?? pReport.Name);
            RefreshStructure(pReport);
            RefreshFields();
        }

        private void RefreshStructure(object pSelect)
        {
            _structure.BeginUpdate();
            _structure.Nodes.Clear();
            if (_report != null)
                _structure.Nodes.Add(CreateNode(_report));
            _structure.ExpandAll();
            _structure.EndUpdate();
            _structure.SelectedNode = FindNode(_structure.Nodes, pSelect) ?? (_structure.Nodes.Count > 0 ? _structure.Nodes[0] : null);
        }

        private static TreeNode CreateNode(XRControl pControl)
        {
            var vNode = new TreeNode(pControl.GetType().Name + " " + pControl.Name) { Tag = pControl };
            if (pControl is XtraReportBase vLevel)
                vNode.Nodes.AddRange(vLevel.Bands.Select(CreateNode).ToArray());
            if (pControl is Band vBand)
                vNode.Nodes.AddRange(vBand.Controls.Select(CreateNode).ToArray());
            return vNode;
        }

        private static TreeNode FindNode(TreeNodeCollection pNodes, object pTag)
        {
            foreach (TreeNode vNode in pNodes)
            {
                if (vNode.Tag == pTag)
                    return vNode;
                var vFound = FindNode(vNode.Nodes, pTag);
                if (vFound != null)
                    return vFound;
            }
            return null;
        }

        /// <summary>The data source's fields; below a list field its rows' fields, as a detail report's data member gives them.</summary>
        private void RefreshFields()
        {
            _fields.Nodes.Clear();
            var vSource = _report?.DataSource;
            if (vSource == null)
                return;
            var vRowType = RowType(vSource.GetType(), vSource);
            AddFieldNodes(_fields.Nodes, vRowType, "", 0);
        }

        private static Type RowType(Type pType, object pValue)
        {
            if (pType == typeof(string) || !typeof(IEnumerable).IsAssignableFrom(pType))
                return pType;
            var vFirst = (pValue as IEnumerable)?.Cast<object>().FirstOrDefault();
            if (vFirst != null)
                return vFirst.GetType();
            var vItemType = pType.GetInterfaces().Concat(new[] { pType })
                .FirstOrDefault(pX => pX.IsGenericType && pX.GetGenericTypeDefinition() == typeof(IEnumerable<>))?.GetGenericArguments()[0];
            return vItemType ?? typeof(object);
        }

        private static void AddFieldNodes(TreeNodeCollection pNodes, Type pType, string pPrefix, int pDepth)
        {
            foreach (PropertyDescriptor vProperty in TypeDescriptor.GetProperties(pType))
            {
                var vPath = pPrefix + vProperty.Name;
                var vNode = pNodes.Add(vProperty.Name);
                vNode.Tag = vPath;
                var vType = Nullable.GetUnderlyingType(vProperty.PropertyType) ?? vProperty.PropertyType;
                if (pDepth >= 3 || vType.IsPrimitive || vType.IsEnum || vType == typeof(string) || vType == typeof(decimal)
                    || vType == typeof(DateTime) || vType == typeof(Guid) || vType == typeof(byte[]))
                    continue;
                if (typeof(IEnumerable).IsAssignableFrom(vType))
                    AddFieldNodes(vNode.Nodes, RowType(vType, null), "", pDepth + 1);
                else
                    AddFieldNodes(vNode.Nodes, vType, vPath + ".", pDepth + 1);
            }
        }

        /// <summary>Adds a label bound to the field to the selected band (or the band of the selected control).</summary>
        private void AddField(TreeNode pFieldNode)
        {
            var vBand = _properties.SelectedObject as Band ?? (_properties.SelectedObject as XRControl)?.Parent as Band;
            if (!(pFieldNode?.Tag is string vPath) || vBand == null || vBand is XtraReportBase)
            {
                MessageBox.Show(this, "Bitte ein Band und ein Feld auswählen.", Text);
                return;
            }
            var vUnitsPerInch = _report.UnitsPerInch;
            var vLabel = new XRLabel
            {
                Name = "label" + (CountControls(_report) + 1),
                Text = vPath,
                LocationFloat = new PointFloat(0, 0),
                SizeF = new SizeF(vUnitsPerInch * 1.5F, vUnitsPerInch * 0.25F)
            };
            vLabel.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", "Text", "[" + vPath + "]"));
            vBand.Controls.Add(vLabel);
            if (vBand.HeightF < vLabel.SizeF.Height)
                vBand.HeightF = vLabel.SizeF.Height;
            RefreshStructure(vLabel);
        }

        private static int CountControls(XRControl pControl)
        {
            var vCount = pControl is Band vBand ? vBand.Controls.Count : 0;
            if (pControl is XtraReportBase vLevel)
                vCount += vLevel.Bands.Sum(CountControls);
            return vCount;
        }

        private void DeleteSelected()
        {
            var vSelected = _properties.SelectedObject as XRControl;
            if (vSelected?.Parent is XtraReportBase vLevel && vSelected is Band vBand)
                vLevel.Bands.Remove(vBand);
            else if (vSelected?.Parent is Band vParent)
                vParent.Controls.Remove(vSelected);
            else
                return;
            RefreshStructure(vSelected.Parent);
        }

        private void Save(bool pAskForName)
        {
            if (_report == null)
                return;
            if (pAskForName || string.IsNullOrEmpty(ActiveDesignPanel.FileName))
            {
                using (var vDialog = new SaveFileDialog { Filter = "Vorlage (*.repx)|*.repx", FileName = ActiveDesignPanel.FileName })
                {
                    if (vDialog.ShowDialog(this) != DialogResult.OK)
                        return;
                    ActiveDesignPanel.FileName = vDialog.FileName;
                }
            }
            _report.SaveLayout(ActiveDesignPanel.FileName);
        }

        private void ShowPreview()
        {
            if (_report == null)
                return;
            _report.CreateDocument();
            Xpf.Printing.ReportPages.ShowPreview(null, Xpf.Printing.ReportPages.ToFixedDocument(_report.Pages));
        }
    }
}
