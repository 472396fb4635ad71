namespace CyriVel.Reports
{
    partial class RechnungReport
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RechnungReport));
            DevExpress.XtraReports.UI.XRSummary xrSummary1 = new DevExpress.XtraReports.UI.XRSummary();
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
            this.Logo = new DevExpress.XtraReports.UI.XRPictureBox();
            this.BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
            this.xrRichText1 = new DevExpress.XtraReports.UI.XRRichText();
            this.Fusszeile = new DevExpress.XtraReports.Parameters.Parameter();
            this.Positionen = new DevExpress.XtraReports.UI.DetailReportBand();
            this.PositionenDetail = new DevExpress.XtraReports.UI.DetailBand();
            this.label37 = new DevExpress.XtraReports.UI.XRLabel();
            this.label34 = new DevExpress.XtraReports.UI.XRLabel();
            this.label33 = new DevExpress.XtraReports.UI.XRLabel();
            this.label32 = new DevExpress.XtraReports.UI.XRLabel();
            this.label31 = new DevExpress.XtraReports.UI.XRLabel();
            this.label39 = new DevExpress.XtraReports.UI.XRLabel();
            this.label16 = new DevExpress.XtraReports.UI.XRLabel();
            this.label25 = new DevExpress.XtraReports.UI.XRLabel();
            this.label15 = new DevExpress.XtraReports.UI.XRLabel();
            this.lblBetrag = new DevExpress.XtraReports.UI.XRLabel();
            this.label5 = new DevExpress.XtraReports.UI.XRLabel();
            this.label6 = new DevExpress.XtraReports.UI.XRLabel();
            this.label7 = new DevExpress.XtraReports.UI.XRLabel();
            this.PositonenFooter = new DevExpress.XtraReports.UI.ReportFooterBand();
            this.label2 = new DevExpress.XtraReports.UI.XRLabel();
            this.label65 = new DevExpress.XtraReports.UI.XRLabel();
            this.label64 = new DevExpress.XtraReports.UI.XRLabel();
            this.label67 = new DevExpress.XtraReports.UI.XRLabel();
            this.line4 = new DevExpress.XtraReports.UI.XRLine();
            this.line1 = new DevExpress.XtraReports.UI.XRLine();
            this.label9 = new DevExpress.XtraReports.UI.XRLabel();
            this.label3 = new DevExpress.XtraReports.UI.XRLabel();
            this.Gesamtsumme = new DevExpress.XtraReports.UI.XRLabel();
            this.label4 = new DevExpress.XtraReports.UI.XRLabel();
            this.label8 = new DevExpress.XtraReports.UI.XRLabel();
            this.label10 = new DevExpress.XtraReports.UI.XRLabel();
            this.line3 = new DevExpress.XtraReports.UI.XRLine();
            this.label48 = new DevExpress.XtraReports.UI.XRLabel();
            this.label49 = new DevExpress.XtraReports.UI.XRLabel();
            this.label45 = new DevExpress.XtraReports.UI.XRLabel();
            this.label43 = new DevExpress.XtraReports.UI.XRLabel();
            this.label44 = new DevExpress.XtraReports.UI.XRLabel();
            this.label46 = new DevExpress.XtraReports.UI.XRLabel();
            this.label53 = new DevExpress.XtraReports.UI.XRLabel();
            this.label57 = new DevExpress.XtraReports.UI.XRLabel();
            this.label66 = new DevExpress.XtraReports.UI.XRLabel();
            this.label75 = new DevExpress.XtraReports.UI.XRLabel();
            this.PositionenHeader = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.label38 = new DevExpress.XtraReports.UI.XRLabel();
            this.label11 = new DevExpress.XtraReports.UI.XRLabel();
            this.label18 = new DevExpress.XtraReports.UI.XRLabel();
            this.label13 = new DevExpress.XtraReports.UI.XRLabel();
            this.label12 = new DevExpress.XtraReports.UI.XRLabel();
            this.label20 = new DevExpress.XtraReports.UI.XRLabel();
            this.label42 = new DevExpress.XtraReports.UI.XRLabel();
            this.label19 = new DevExpress.XtraReports.UI.XRLabel();
            this.label14 = new DevExpress.XtraReports.UI.XRLabel();
            this.KategorieHeader = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.label56 = new DevExpress.XtraReports.UI.XRLabel();
            this.KategorieFooter = new DevExpress.XtraReports.UI.GroupFooterBand();
            this.label55 = new DevExpress.XtraReports.UI.XRLabel();
            this.label54 = new DevExpress.XtraReports.UI.XRLabel();
            this.ReportHeader1 = new DevExpress.XtraReports.UI.ReportHeaderBand();
            this.label30 = new DevExpress.XtraReports.UI.XRLabel();
            this.label29 = new DevExpress.XtraReports.UI.XRLabel();
            this.label28 = new DevExpress.XtraReports.UI.XRLabel();
            this.label17 = new DevExpress.XtraReports.UI.XRLabel();
            this.label68 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel27 = new DevExpress.XtraReports.UI.XRLabel();
            this.label1 = new DevExpress.XtraReports.UI.XRLabel();
            this.label52 = new DevExpress.XtraReports.UI.XRLabel();
            this.label51 = new DevExpress.XtraReports.UI.XRLabel();
            this.label27 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrRichText6 = new DevExpress.XtraReports.UI.XRRichText();
            this.xrRichText5 = new DevExpress.XtraReports.UI.XRRichText();
            this.label26 = new DevExpress.XtraReports.UI.XRLabel();
            this.label24 = new DevExpress.XtraReports.UI.XRLabel();
            this.label23 = new DevExpress.XtraReports.UI.XRLabel();
            this.label22 = new DevExpress.XtraReports.UI.XRLabel();
            this.label21 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrRichText4 = new DevExpress.XtraReports.UI.XRRichText();
            this.Absender = new DevExpress.XtraReports.Parameters.Parameter();
            this.xrLabel5 = new DevExpress.XtraReports.UI.XRLabel();
            this.richText1 = new DevExpress.XtraReports.UI.XRRichText();
            this.Kopfzeile = new DevExpress.XtraReports.Parameters.Parameter();
            this.Zahlungen = new DevExpress.XtraReports.UI.DetailReportBand();
            this.ZahlungenDetail = new DevExpress.XtraReports.UI.DetailBand();
            this.label60 = new DevExpress.XtraReports.UI.XRLabel();
            this.label61 = new DevExpress.XtraReports.UI.XRLabel();
            this.label58 = new DevExpress.XtraReports.UI.XRLabel();
            this.label59 = new DevExpress.XtraReports.UI.XRLabel();
            this.ZahlungenHeader = new DevExpress.XtraReports.UI.ReportHeaderBand();
            this.label47 = new DevExpress.XtraReports.UI.XRLabel();
            this.ZahlungenFooter = new DevExpress.XtraReports.UI.GroupFooterBand();
            this.label63 = new DevExpress.XtraReports.UI.XRLabel();
            this.line6 = new DevExpress.XtraReports.UI.XRLine();
            this.label62 = new DevExpress.XtraReports.UI.XRLabel();
            this.Umsatzsteuer = new DevExpress.XtraReports.UI.DetailReportBand();
            this.UmsatzsteuerDetail = new DevExpress.XtraReports.UI.DetailBand();
            this.label36 = new DevExpress.XtraReports.UI.XRLabel();
            this.label71 = new DevExpress.XtraReports.UI.XRLabel();
            this.label70 = new DevExpress.XtraReports.UI.XRLabel();
            this.label69 = new DevExpress.XtraReports.UI.XRLabel();
            this.UmsatzsteuerHeader = new DevExpress.XtraReports.UI.ReportHeaderBand();
            this.line7 = new DevExpress.XtraReports.UI.XRLine();
            this.label74 = new DevExpress.XtraReports.UI.XRLabel();
            this.label73 = new DevExpress.XtraReports.UI.XRLabel();
            this.label72 = new DevExpress.XtraReports.UI.XRLabel();
            this.label35 = new DevExpress.XtraReports.UI.XRLabel();
            this.UmsatzsteuerFooter = new DevExpress.XtraReports.UI.GroupFooterBand();
            this.label50 = new DevExpress.XtraReports.UI.XRLabel();
            this.label40 = new DevExpress.XtraReports.UI.XRLabel();
            this.label41 = new DevExpress.XtraReports.UI.XRLabel();
            this.line5 = new DevExpress.XtraReports.UI.XRLine();
            this.Texte = new DevExpress.XtraReports.UI.DetailReportBand();
            this.TexteDetail = new DevExpress.XtraReports.UI.DetailBand();
            this.xrRichText7 = new DevExpress.XtraReports.UI.XRRichText();
            this.xrRichText8 = new DevExpress.XtraReports.UI.XRRichText();
            ((System.ComponentModel.ISupportInitialize)(this.xrRichText1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrRichText6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrRichText5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrRichText4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.richText1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrRichText7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrRichText8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.Dpi = 254F;
            this.Detail.Expanded = false;
            this.Detail.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.Detail.HeightF = 0F;
            this.Detail.Name = "Detail";
            this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.Detail.StylePriority.UseFont = false;
            this.Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // TopMargin
            // 
            this.TopMargin.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.Logo});
            this.TopMargin.Dpi = 254F;
            this.TopMargin.HeightF = 302F;
            this.TopMargin.Name = "TopMargin";
            this.TopMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.TopMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // Logo
            // 
            this.Logo.Dpi = 254F;
            this.Logo.Image = ((System.Drawing.Image)(resources.GetObject("Logo.Image")));
            this.Logo.LocationFloat = new DevExpress.Utils.PointFloat(7.524977F, 25.00001F);
            this.Logo.Name = "Logo";
            this.Logo.SizeF = new System.Drawing.SizeF(648.7677F, 266.6993F);
            this.Logo.Sizing = DevExpress.XtraPrinting.ImageSizeMode.ZoomImage;
            // 
            // BottomMargin
            // 
            this.BottomMargin.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrRichText1});
            this.BottomMargin.Dpi = 254F;
            this.BottomMargin.HeightF = 239F;
            this.BottomMargin.Name = "BottomMargin";
            this.BottomMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.BottomMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrRichText1
            // 
            this.xrRichText1.Dpi = 254F;
            this.xrRichText1.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Rtf", "[Parameters.Fusszeile]")});
            this.xrRichText1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.xrRichText1.Name = "xrRichText1";
            this.xrRichText1.SerializableRtfString = resources.GetString("xrRichText1.SerializableRtfString");
            this.xrRichText1.SizeF = new System.Drawing.SizeF(1686.51F, 214.3125F);
            // 
            // Fusszeile
            // 
            this.Fusszeile.Name = "Fusszeile";
            this.Fusszeile.Visible = false;
            // 
            // Positionen
            // 
            this.Positionen.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.PositionenDetail,
            this.PositonenFooter,
            this.PositionenHeader,
            this.KategorieHeader,
            this.KategorieFooter});
            this.Positionen.DataMember = "ArtikelPositionen";
            this.Positionen.Dpi = 254F;
            this.Positionen.Level = 0;
            this.Positionen.Name = "Positionen";
            this.Positionen.ReportPrintOptions.DetailCountOnEmptyDataSource = 0;
            // 
            // PositionenDetail
            // 
            this.PositionenDetail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label37,
            this.label34,
            this.label33,
            this.label32,
            this.label31,
            this.label39,
            this.label16,
            this.label25,
            this.label15,
            this.lblBetrag,
            this.label5,
            this.label6,
            this.label7});
            this.PositionenDetail.Dpi = 254F;
            this.PositionenDetail.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.PositionenDetail.HeightF = 309.8567F;
            this.PositionenDetail.KeepTogether = true;
            this.PositionenDetail.Name = "PositionenDetail";
            this.PositionenDetail.SortFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("Index", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            this.PositionenDetail.StylePriority.UseFont = false;
            // 
            // label37
            // 
            this.label37.CanShrink = true;
            this.label37.Dpi = 254F;
            this.label37.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Feld5]")});
            this.label37.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.label37.LocationFloat = new DevExpress.Utils.PointFloat(134.1662F, 264.6658F);
            this.label37.Multiline = true;
            this.label37.Name = "label37";
            this.label37.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label37.SizeF = new System.Drawing.SizeF(1548.856F, 45.19083F);
            this.label37.StylePriority.UseFont = false;
            this.label37.Text = "label37";
            // 
            // label34
            // 
            this.label34.CanShrink = true;
            this.label34.Dpi = 254F;
            this.label34.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Feld4]")});
            this.label34.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.label34.LocationFloat = new DevExpress.Utils.PointFloat(134.1662F, 219.475F);
            this.label34.Multiline = true;
            this.label34.Name = "label34";
            this.label34.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label34.SizeF = new System.Drawing.SizeF(1548.856F, 45.19083F);
            this.label34.StylePriority.UseFont = false;
            this.label34.Text = "label34";
            // 
            // label33
            // 
            this.label33.CanShrink = true;
            this.label33.Dpi = 254F;
            this.label33.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Feld3]")});
            this.label33.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.label33.LocationFloat = new DevExpress.Utils.PointFloat(134.1659F, 174.2842F);
            this.label33.Multiline = true;
            this.label33.Name = "label33";
            this.label33.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label33.SizeF = new System.Drawing.SizeF(1548.856F, 45.19083F);
            this.label33.StylePriority.UseFont = false;
            this.label33.Text = "label33";
            // 
            // label32
            // 
            this.label32.CanShrink = true;
            this.label32.Dpi = 254F;
            this.label32.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Feld2]")});
            this.label32.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.label32.LocationFloat = new DevExpress.Utils.PointFloat(134.1659F, 129.0933F);
            this.label32.Multiline = true;
            this.label32.Name = "label32";
            this.label32.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label32.SizeF = new System.Drawing.SizeF(1548.856F, 45.19083F);
            this.label32.StylePriority.UseFont = false;
            this.label32.Text = "label32";
            // 
            // label31
            // 
            this.label31.CanShrink = true;
            this.label31.Dpi = 254F;
            this.label31.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Feld1]")});
            this.label31.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.label31.LocationFloat = new DevExpress.Utils.PointFloat(134.1662F, 83.9025F);
            this.label31.Multiline = true;
            this.label31.Name = "label31";
            this.label31.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label31.SizeF = new System.Drawing.SizeF(1548.856F, 45.19083F);
            this.label31.StylePriority.UseFont = false;
            this.label31.Text = "label31";
            // 
            // label39
            // 
            this.label39.Dpi = 254F;
            this.label39.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[MwStProzent]"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "ForeColor", "Iif([IstAlternativ] = True, \'IndianRed\', ?)"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Font.Name", "Iif([IstAlternativ] = True, \'Segoe UI\', ?)"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Font.Italic", "Iif([IstAlternativ] = True, True, ?)"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "Iif([Summen.ExtraAusweisUSt] = False, False, ?)")});
            this.label39.LocationFloat = new DevExpress.Utils.PointFloat(1171.341F, 0F);
            this.label39.Name = "label39";
            this.label39.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label39.SizeF = new System.Drawing.SizeF(94.79242F, 46.64928F);
            this.label39.StylePriority.UseTextAlignment = false;
            this.label39.Text = "label39";
            this.label39.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label39.TextFormatString = "{0:0%}";
            // 
            // label16
            // 
            this.label16.Dpi = 254F;
            this.label16.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "ForeColor", "Iif([IstAlternativ] = True, \'IndianRed\', ?)"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Font.Size", "Iif([IstAlternativ] = True, 9.75, ?)"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Font.Italic", "Iif([IstAlternativ] = True, True, ?)")});
            this.label16.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.label16.LocationFloat = new DevExpress.Utils.PointFloat(675.5381F, 0.0006459554F);
            this.label16.Name = "label16";
            this.label16.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label16.SizeF = new System.Drawing.SizeF(298.2432F, 46.64928F);
            this.label16.StylePriority.UseFont = false;
            this.label16.StylePriority.UseTextAlignment = false;
            this.label16.Text = "[Menge!n2] [Einheit]";
            this.label16.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // label25
            // 
            this.label25.CanShrink = true;
            this.label25.Dpi = 254F;
            this.label25.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[RabattProzent]"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "ForeColor", "Iif([IstAlternativ] = True, \'IndianRed\', ?)"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Font.Size", "Iif([IstAlternativ] = True, 9.75, ?)"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Font.Italic", "Iif([IstAlternativ] = True, True, ?)"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "Iif([Dokument.HatRabatt] = False, False, ?)")});
            this.label25.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.label25.LocationFloat = new DevExpress.Utils.PointFloat(1266.134F, 0.0006459554F);
            this.label25.Name = "label25";
            this.label25.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label25.SizeF = new System.Drawing.SizeF(136.6777F, 46.64928F);
            this.label25.StylePriority.UseFont = false;
            this.label25.StylePriority.UseTextAlignment = false;
            this.label25.Text = "label25";
            this.label25.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label25.TextFormatString = "{0:0.00%}";
            // 
            // label15
            // 
            this.label15.CanShrink = true;
            this.label15.Dpi = 254F;
            this.label15.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Beschreibung]"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "ForeColor", "Iif([IstAlternativ] = True, \'IndianRed\', ?)"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Font.Size", "Iif([IstAlternativ] = True, 9.75, ?)"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Font.Italic", "Iif([IstAlternativ] = True, True, ?)")});
            this.label15.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.label15.LocationFloat = new DevExpress.Utils.PointFloat(134.1661F, 46.64994F);
            this.label15.Multiline = true;
            this.label15.Name = "label15";
            this.label15.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label15.ProcessNullValues = DevExpress.XtraReports.UI.ValueSuppressType.SuppressAndShrink;
            this.label15.SizeF = new System.Drawing.SizeF(1551.303F, 37.25257F);
            this.label15.StylePriority.UseFont = false;
            this.label15.Text = "label15";
            // 
            // lblBetrag
            // 
            this.lblBetrag.Dpi = 254F;
            this.lblBetrag.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[GesamtBetrag]"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "ForeColor", "Iif([IstAlternativ] = True, \'IndianRed\', ?)"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Font.Size", "Iif([IstAlternativ] = True, 9.75, ?)"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Font.Italic", "Iif([IstAlternativ] = True, True, ?)")});
            this.lblBetrag.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.lblBetrag.LocationFloat = new DevExpress.Utils.PointFloat(1402.812F, 0F);
            this.lblBetrag.Name = "lblBetrag";
            this.lblBetrag.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lblBetrag.Scripts.OnPrintOnPage = "lblBetrag_PrintOnPage";
            this.lblBetrag.SizeF = new System.Drawing.SizeF(282.6572F, 46.64928F);
            this.lblBetrag.StylePriority.UseFont = false;
            this.lblBetrag.StylePriority.UseTextAlignment = false;
            this.lblBetrag.Text = "lblBetrag";
            this.lblBetrag.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.lblBetrag.TextFormatString = "{0:c2}";
            // 
            // label5
            // 
            this.label5.Dpi = 254F;
            this.label5.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[PositonIndex]"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "ForeColor", "Iif([IstAlternativ] = True, \'IndianRed\', ?)"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Font.Size", "Iif([IstAlternativ] = True, 9.75, ?)"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Font.Italic", "Iif([IstAlternativ] = True, True, ?)")});
            this.label5.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.label5.LocationFloat = new DevExpress.Utils.PointFloat(10.58333F, 0.0001614888F);
            this.label5.Name = "label5";
            this.label5.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label5.SizeF = new System.Drawing.SizeF(123.5826F, 46.64928F);
            this.label5.StylePriority.UseFont = false;
            this.label5.Text = "label5";
            // 
            // label6
            // 
            this.label6.Dpi = 254F;
            this.label6.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "ForeColor", "Iif([IstAlternativ] = True, \'IndianRed\', ?)"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Font.Size", "Iif([IstAlternativ] = True, 9.75, ?)"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Font.Italic", "Iif([IstAlternativ] = True, True, ?)")});
            this.label6.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.label6.LocationFloat = new DevExpress.Utils.PointFloat(134.1659F, 0F);
            this.label6.Name = "label6";
            this.label6.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label6.SizeF = new System.Drawing.SizeF(690.9908F, 46.64928F);
            this.label6.StylePriority.UseFont = false;
            this.label6.Text = "[Name] [Aufmasz]";
            // 
            // label7
            // 
            this.label7.Dpi = 254F;
            this.label7.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Preis]"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "ForeColor", "Iif([IstAlternativ] = True, \'IndianRed\', ?)"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Font.Size", "Iif([IstAlternativ] = True, 9.75, ?)"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Font.Italic", "Iif([IstAlternativ] = True, True, ?)")});
            this.label7.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.label7.LocationFloat = new DevExpress.Utils.PointFloat(973.7812F, 0F);
            this.label7.Name = "label7";
            this.label7.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label7.SizeF = new System.Drawing.SizeF(197.5601F, 46.64928F);
            this.label7.StylePriority.UseFont = false;
            this.label7.StylePriority.UseTextAlignment = false;
            this.label7.Text = "label7";
            this.label7.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label7.TextFormatString = "{0:n2}";
            // 
            // PositonenFooter
            // 
            this.PositonenFooter.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label2,
            this.label65,
            this.label64,
            this.label67,
            this.line4,
            this.line1,
            this.label9,
            this.label3,
            this.Gesamtsumme,
            this.label4,
            this.label8,
            this.label10,
            this.line3,
            this.label48,
            this.label49,
            this.label45,
            this.label43,
            this.label44,
            this.label46,
            this.label53,
            this.label57,
            this.label66,
            this.label75});
            this.PositonenFooter.Dpi = 254F;
            this.PositonenFooter.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.PositonenFooter.HeightF = 449.29F;
            this.PositonenFooter.KeepTogether = true;
            this.PositonenFooter.Name = "PositonenFooter";
            this.PositonenFooter.StylePriority.UseFont = false;
            // 
            // label2
            // 
            this.label2.Dpi = 254F;
            this.label2.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Dokument.LeistungsZeitraumText]")});
            this.label2.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.label2.LocationFloat = new DevExpress.Utils.PointFloat(5.078144F, 395.2254F);
            this.label2.Name = "label2";
            this.label2.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label2.SizeF = new System.Drawing.SizeF(1091.085F, 43.20605F);
            this.label2.StylePriority.UseFont = false;
            this.label2.Text = "label2";
            // 
            // label65
            // 
            this.label65.CanGrow = false;
            this.label65.Dpi = 254F;
            this.label65.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Summen.GesamtMwStProzent]")});
            this.label65.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label65.LocationFloat = new DevExpress.Utils.PointFloat(1096.163F, 352.6802F);
            this.label65.Name = "label65";
            this.label65.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label65.SizeF = new System.Drawing.SizeF(143.5117F, 42.54504F);
            this.label65.StylePriority.UseFont = false;
            this.label65.StylePriority.UseTextAlignment = false;
            this.label65.Text = "USt.:";
            this.label65.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label65.TextFormatString = "{0:0%}";
            this.label65.WordWrap = false;
            // 
            // label64
            // 
            this.label64.CanGrow = false;
            this.label64.CanShrink = true;
            this.label64.Dpi = 254F;
            this.label64.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "Iif(IsNullOrEmpty([Kunde.Uid]), False, ?)")});
            this.label64.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.label64.LocationFloat = new DevExpress.Utils.PointFloat(5.078144F, 312.9936F);
            this.label64.Name = "label64";
            this.label64.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label64.SizeF = new System.Drawing.SizeF(1091.085F, 39.89905F);
            this.label64.StylePriority.UseFont = false;
            this.label64.Text = "Ihre UID: [Kunde.Uid]";
            this.label64.WordWrap = false;
            // 
            // label67
            // 
            this.label67.CanShrink = true;
            this.label67.Dpi = 254F;
            this.label67.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Dokument.Umsatzsteuerbefreiung]")});
            this.label67.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.label67.LocationFloat = new DevExpress.Utils.PointFloat(5.078144F, 352.8925F);
            this.label67.Multiline = true;
            this.label67.Name = "label67";
            this.label67.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label67.SizeF = new System.Drawing.SizeF(1091.085F, 42.33252F);
            this.label67.StylePriority.UseFont = false;
            this.label67.Text = "label62";
            this.label67.WordWrap = false;
            // 
            // line4
            // 
            this.line4.Dpi = 254F;
            this.line4.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "Iif([Dokument.HatZuOderAbschlag] = False, False, ?)")});
            this.line4.LocationFloat = new DevExpress.Utils.PointFloat(5.41183F, 296.9048F);
            this.line4.Name = "line4";
            this.line4.SizeF = new System.Drawing.SizeF(1682.644F, 13.22957F);
            // 
            // line1
            // 
            this.line1.Dpi = 254F;
            this.line1.LocationFloat = new DevExpress.Utils.PointFloat(8.330401F, 4.144665F);
            this.line1.Name = "line1";
            this.line1.SizeF = new System.Drawing.SizeF(1678.179F, 12.97444F);
            // 
            // label9
            // 
            this.label9.CanGrow = false;
            this.label9.Dpi = 254F;
            this.label9.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label9.LocationFloat = new DevExpress.Utils.PointFloat(1239.675F, 352.6802F);
            this.label9.Name = "label9";
            this.label9.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label9.SizeF = new System.Drawing.SizeF(93.95447F, 42.54503F);
            this.label9.StylePriority.UseFont = false;
            this.label9.StylePriority.UseTextAlignment = false;
            this.label9.Text = "USt.:";
            this.label9.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label9.WordWrap = false;
            // 
            // label3
            // 
            this.label3.Dpi = 254F;
            this.label3.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Summen.GesamtMwStBetrag]")});
            this.label3.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label3.LocationFloat = new DevExpress.Utils.PointFloat(1338.094F, 352.6792F);
            this.label3.Name = "label3";
            this.label3.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label3.SizeF = new System.Drawing.SizeF(347.3751F, 42.54504F);
            this.label3.StylePriority.UseFont = false;
            this.label3.StylePriority.UseTextAlignment = false;
            this.label3.Text = "label3";
            this.label3.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label3.TextFormatString = "{0:c2}";
            // 
            // Gesamtsumme
            // 
            this.Gesamtsumme.Dpi = 254F;
            this.Gesamtsumme.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Summen.GesamtBruttoBetrag]")});
            this.Gesamtsumme.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.Gesamtsumme.LocationFloat = new DevExpress.Utils.PointFloat(1338.094F, 395.2252F);
            this.Gesamtsumme.Name = "Gesamtsumme";
            this.Gesamtsumme.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.Gesamtsumme.Scripts.OnPrintOnPage = "Gesamtsumme_PrintOnPage";
            this.Gesamtsumme.SizeF = new System.Drawing.SizeF(347.3749F, 42.54504F);
            this.Gesamtsumme.StylePriority.UseFont = false;
            this.Gesamtsumme.StylePriority.UseTextAlignment = false;
            this.Gesamtsumme.Text = "Gesamtsumme";
            this.Gesamtsumme.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.Gesamtsumme.TextFormatString = "{0:c2}";
            // 
            // label4
            // 
            this.label4.Dpi = 254F;
            this.label4.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Summen.GesamtNettoBetrag]")});
            this.label4.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label4.LocationFloat = new DevExpress.Utils.PointFloat(1338.094F, 310.1344F);
            this.label4.Name = "label4";
            this.label4.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label4.SizeF = new System.Drawing.SizeF(347.3749F, 42.54504F);
            this.label4.StylePriority.UseFont = false;
            this.label4.StylePriority.UseTextAlignment = false;
            this.label4.Text = "label4";
            this.label4.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label4.TextFormatString = "{0:c2}";
            // 
            // label8
            // 
            this.label8.CanGrow = false;
            this.label8.Dpi = 254F;
            this.label8.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label8.LocationFloat = new DevExpress.Utils.PointFloat(1128.55F, 395.2254F);
            this.label8.Name = "label8";
            this.label8.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label8.SizeF = new System.Drawing.SizeF(205.0791F, 42.54504F);
            this.label8.StylePriority.UseFont = false;
            this.label8.StylePriority.UseTextAlignment = false;
            this.label8.Text = "Brutto:";
            this.label8.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label8.WordWrap = false;
            // 
            // label10
            // 
            this.label10.CanGrow = false;
            this.label10.Dpi = 254F;
            this.label10.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label10.LocationFloat = new DevExpress.Utils.PointFloat(1128.55F, 310.1352F);
            this.label10.Name = "label10";
            this.label10.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label10.SizeF = new System.Drawing.SizeF(205.0792F, 42.54504F);
            this.label10.StylePriority.UseFont = false;
            this.label10.StylePriority.UseTextAlignment = false;
            this.label10.Text = "Netto:";
            this.label10.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label10.WordWrap = false;
            // 
            // line3
            // 
            this.line3.Dpi = 254F;
            this.line3.LocationFloat = new DevExpress.Utils.PointFloat(1211.222F, 437.7704F);
            this.line3.Name = "line3";
            this.line3.SizeF = new System.Drawing.SizeF(474.3885F, 10.62173F);
            // 
            // label48
            // 
            this.label48.CanGrow = false;
            this.label48.CanShrink = true;
            this.label48.Dpi = 254F;
            this.label48.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Summen.ZuAbschlagSummeText]")});
            this.label48.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.label48.LocationFloat = new DevExpress.Utils.PointFloat(66.48851F, 17.11911F);
            this.label48.Name = "label48";
            this.label48.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label48.ProcessNullValues = DevExpress.XtraReports.UI.ValueSuppressType.SuppressAndShrink;
            this.label48.SizeF = new System.Drawing.SizeF(1272.646F, 55.59676F);
            this.label48.StylePriority.UseFont = false;
            this.label48.StylePriority.UseTextAlignment = false;
            this.label48.Text = "Summe:";
            this.label48.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label48.WordWrap = false;
            // 
            // label49
            // 
            this.label49.CanGrow = false;
            this.label49.CanShrink = true;
            this.label49.Dpi = 254F;
            this.label49.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Summen.ZuAbschlagSummeBetrag]")});
            this.label49.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label49.LocationFloat = new DevExpress.Utils.PointFloat(1339.134F, 17.71985F);
            this.label49.Name = "label49";
            this.label49.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label49.ProcessNullValues = DevExpress.XtraReports.UI.ValueSuppressType.SuppressAndShrink;
            this.label49.SizeF = new System.Drawing.SizeF(346.3347F, 55.59676F);
            this.label49.StylePriority.UseFont = false;
            this.label49.StylePriority.UseTextAlignment = false;
            this.label49.Text = "label4";
            this.label49.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label49.TextFormatString = "{0:c2}";
            this.label49.WordWrap = false;
            // 
            // label45
            // 
            this.label45.CanGrow = false;
            this.label45.CanShrink = true;
            this.label45.Dpi = 254F;
            this.label45.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Summen.ZuAbschlagText1]")});
            this.label45.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.label45.LocationFloat = new DevExpress.Utils.PointFloat(66.48851F, 72.71584F);
            this.label45.Name = "label45";
            this.label45.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label45.ProcessNullValues = DevExpress.XtraReports.UI.ValueSuppressType.SuppressAndShrink;
            this.label45.SizeF = new System.Drawing.SizeF(1272.646F, 55.59676F);
            this.label45.StylePriority.UseFont = false;
            this.label45.StylePriority.UseTextAlignment = false;
            this.label45.Text = "[";
            this.label45.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label45.TextFormatString = "{0}";
            this.label45.WordWrap = false;
            // 
            // label43
            // 
            this.label43.CanGrow = false;
            this.label43.CanShrink = true;
            this.label43.Dpi = 254F;
            this.label43.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Summen.ZuAbschlagBetrag1]")});
            this.label43.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label43.LocationFloat = new DevExpress.Utils.PointFloat(1339.134F, 73.31658F);
            this.label43.Name = "label43";
            this.label43.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label43.ProcessNullValues = DevExpress.XtraReports.UI.ValueSuppressType.SuppressAndShrink;
            this.label43.SizeF = new System.Drawing.SizeF(346.3347F, 55.59676F);
            this.label43.StylePriority.UseFont = false;
            this.label43.StylePriority.UseTextAlignment = false;
            this.label43.Text = "label4";
            this.label43.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label43.TextFormatString = "{0:c2}";
            this.label43.WordWrap = false;
            // 
            // label44
            // 
            this.label44.CanGrow = false;
            this.label44.CanShrink = true;
            this.label44.Dpi = 254F;
            this.label44.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Summen.ZuAbschlagBetrag2]")});
            this.label44.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label44.LocationFloat = new DevExpress.Utils.PointFloat(1339.134F, 128.9133F);
            this.label44.Name = "label44";
            this.label44.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label44.ProcessNullValues = DevExpress.XtraReports.UI.ValueSuppressType.SuppressAndShrink;
            this.label44.SizeF = new System.Drawing.SizeF(346.3347F, 55.59677F);
            this.label44.StylePriority.UseFont = false;
            this.label44.StylePriority.UseTextAlignment = false;
            this.label44.Text = "label4";
            this.label44.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label44.TextFormatString = "{0:c2}";
            this.label44.WordWrap = false;
            // 
            // label46
            // 
            this.label46.CanGrow = false;
            this.label46.CanShrink = true;
            this.label46.Dpi = 254F;
            this.label46.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Summen.ZuAbschlagText2]")});
            this.label46.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.label46.LocationFloat = new DevExpress.Utils.PointFloat(66.48851F, 128.3127F);
            this.label46.Name = "label46";
            this.label46.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label46.ProcessNullValues = DevExpress.XtraReports.UI.ValueSuppressType.SuppressAndShrink;
            this.label46.SizeF = new System.Drawing.SizeF(1272.646F, 55.59676F);
            this.label46.StylePriority.UseFont = false;
            this.label46.StylePriority.UseTextAlignment = false;
            this.label46.Text = "Netto:";
            this.label46.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label46.TextFormatString = "{0}";
            this.label46.WordWrap = false;
            // 
            // label53
            // 
            this.label53.CanGrow = false;
            this.label53.CanShrink = true;
            this.label53.Dpi = 254F;
            this.label53.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Summen.ZuAbschlagText3]")});
            this.label53.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.label53.LocationFloat = new DevExpress.Utils.PointFloat(66.48852F, 184.5101F);
            this.label53.Name = "label53";
            this.label53.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label53.ProcessNullValues = DevExpress.XtraReports.UI.ValueSuppressType.SuppressAndShrink;
            this.label53.SizeF = new System.Drawing.SizeF(1272.646F, 55.59676F);
            this.label53.StylePriority.UseFont = false;
            this.label53.StylePriority.UseTextAlignment = false;
            this.label53.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label53.TextFormatString = "{0}";
            this.label53.WordWrap = false;
            // 
            // label57
            // 
            this.label57.CanGrow = false;
            this.label57.CanShrink = true;
            this.label57.Dpi = 254F;
            this.label57.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Summen.ZuAbschlagBetrag3]")});
            this.label57.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label57.LocationFloat = new DevExpress.Utils.PointFloat(1339.134F, 185.1107F);
            this.label57.Name = "label57";
            this.label57.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label57.ProcessNullValues = DevExpress.XtraReports.UI.ValueSuppressType.SuppressAndShrink;
            this.label57.SizeF = new System.Drawing.SizeF(346.3347F, 55.59677F);
            this.label57.StylePriority.UseFont = false;
            this.label57.StylePriority.UseTextAlignment = false;
            this.label57.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label57.TextFormatString = "{0:c2}";
            this.label57.WordWrap = false;
            // 
            // label66
            // 
            this.label66.CanGrow = false;
            this.label66.CanShrink = true;
            this.label66.Dpi = 254F;
            this.label66.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Summen.ZuAbschlagText4]")});
            this.label66.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.label66.LocationFloat = new DevExpress.Utils.PointFloat(66.48856F, 240.7074F);
            this.label66.Name = "label66";
            this.label66.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label66.ProcessNullValues = DevExpress.XtraReports.UI.ValueSuppressType.SuppressAndShrink;
            this.label66.SizeF = new System.Drawing.SizeF(1272.646F, 55.59676F);
            this.label66.StylePriority.UseFont = false;
            this.label66.StylePriority.UseTextAlignment = false;
            this.label66.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label66.TextFormatString = "{0}";
            this.label66.WordWrap = false;
            // 
            // label75
            // 
            this.label75.CanGrow = false;
            this.label75.CanShrink = true;
            this.label75.Dpi = 254F;
            this.label75.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Summen.ZuAbschlagBetrag4]")});
            this.label75.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label75.LocationFloat = new DevExpress.Utils.PointFloat(1339.134F, 241.308F);
            this.label75.Name = "label75";
            this.label75.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label75.ProcessNullValues = DevExpress.XtraReports.UI.ValueSuppressType.SuppressAndShrink;
            this.label75.SizeF = new System.Drawing.SizeF(346.3347F, 55.59677F);
            this.label75.StylePriority.UseFont = false;
            this.label75.StylePriority.UseTextAlignment = false;
            this.label75.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label75.TextFormatString = "{0:c2}";
            this.label75.WordWrap = false;
            // 
            // PositionenHeader
            // 
            this.PositionenHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label38,
            this.label11,
            this.label18,
            this.label13,
            this.label12,
            this.label20,
            this.label42,
            this.label19,
            this.label14});
            this.PositionenHeader.Dpi = 254F;
            this.PositionenHeader.HeightF = 50.96493F;
            this.PositionenHeader.KeepTogether = true;
            this.PositionenHeader.Level = 1;
            this.PositionenHeader.Name = "PositionenHeader";
            this.PositionenHeader.RepeatEveryPage = true;
            // 
            // label38
            // 
            this.label38.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label38.Dpi = 254F;
            this.label38.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "Iif([Summen.ExtraAusweisUSt] = False, False, ?)")});
            this.label38.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label38.LocationFloat = new DevExpress.Utils.PointFloat(1171.342F, 0F);
            this.label38.Name = "label38";
            this.label38.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label38.SizeF = new System.Drawing.SizeF(94.7923F, 50.96493F);
            this.label38.StylePriority.UseBackColor = false;
            this.label38.StylePriority.UseFont = false;
            this.label38.StylePriority.UseTextAlignment = false;
            this.label38.Text = "USt.";
            this.label38.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // label11
            // 
            this.label11.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label11.Dpi = 254F;
            this.label11.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label11.LocationFloat = new DevExpress.Utils.PointFloat(7.665189F, 0F);
            this.label11.Name = "label11";
            this.label11.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label11.SizeF = new System.Drawing.SizeF(126.5007F, 50.96492F);
            this.label11.StylePriority.UseBackColor = false;
            this.label11.StylePriority.UseFont = false;
            this.label11.Text = "Pos.";
            // 
            // label18
            // 
            this.label18.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label18.Dpi = 254F;
            this.label18.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label18.LocationFloat = new DevExpress.Utils.PointFloat(973.7814F, 0F);
            this.label18.Name = "label18";
            this.label18.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label18.SizeF = new System.Drawing.SizeF(197.5599F, 50.9649F);
            this.label18.StylePriority.UseBackColor = false;
            this.label18.StylePriority.UseFont = false;
            this.label18.StylePriority.UseTextAlignment = false;
            this.label18.Text = "Einzelpreis";
            this.label18.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // label13
            // 
            this.label13.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label13.Dpi = 254F;
            this.label13.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label13.LocationFloat = new DevExpress.Utils.PointFloat(675.538F, 0F);
            this.label13.Name = "label13";
            this.label13.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label13.SizeF = new System.Drawing.SizeF(298.2432F, 50.96492F);
            this.label13.StylePriority.UseBackColor = false;
            this.label13.StylePriority.UseFont = false;
            this.label13.StylePriority.UseTextAlignment = false;
            this.label13.Text = "Menge";
            this.label13.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // label12
            // 
            this.label12.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label12.Dpi = 254F;
            this.label12.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label12.LocationFloat = new DevExpress.Utils.PointFloat(134.1659F, 0F);
            this.label12.Name = "label12";
            this.label12.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label12.SizeF = new System.Drawing.SizeF(541.3721F, 50.96492F);
            this.label12.StylePriority.UseBackColor = false;
            this.label12.StylePriority.UseFont = false;
            this.label12.Text = "Bezeichnung";
            // 
            // label20
            // 
            this.label20.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label20.Dpi = 254F;
            this.label20.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label20.LocationFloat = new DevExpress.Utils.PointFloat(1402.811F, 0F);
            this.label20.Name = "label20";
            this.label20.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label20.SizeF = new System.Drawing.SizeF(283.6974F, 50.96492F);
            this.label20.StylePriority.UseBackColor = false;
            this.label20.StylePriority.UseFont = false;
            this.label20.StylePriority.UseTextAlignment = false;
            this.label20.Text = "Gesamtpreis";
            this.label20.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // label42
            // 
            this.label42.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label42.CanGrow = false;
            this.label42.CanShrink = true;
            this.label42.Dpi = 254F;
            this.label42.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "Iif([Dokument.HatRabatt] = False, False, ?)")});
            this.label42.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label42.LocationFloat = new DevExpress.Utils.PointFloat(1266.134F, 2.691481E-05F);
            this.label42.Name = "label42";
            this.label42.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label42.SizeF = new System.Drawing.SizeF(134.5665F, 50.9649F);
            this.label42.StylePriority.UseBackColor = false;
            this.label42.StylePriority.UseFont = false;
            this.label42.StylePriority.UseTextAlignment = false;
            this.label42.Text = "Rabatt";
            this.label42.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // label19
            // 
            this.label19.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label19.Dpi = 254F;
            this.label19.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label19.LocationFloat = new DevExpress.Utils.PointFloat(1266.134F, 0F);
            this.label19.Name = "label19";
            this.label19.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label19.SizeF = new System.Drawing.SizeF(136.677F, 50.96492F);
            this.label19.StylePriority.UseBackColor = false;
            this.label19.StylePriority.UseFont = false;
            this.label19.Text = " ";
            // 
            // label14
            // 
            this.label14.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label14.Dpi = 254F;
            this.label14.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label14.LocationFloat = new DevExpress.Utils.PointFloat(1171.341F, 0F);
            this.label14.Name = "label14";
            this.label14.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label14.SizeF = new System.Drawing.SizeF(94.79272F, 50.96492F);
            this.label14.StylePriority.UseBackColor = false;
            this.label14.StylePriority.UseFont = false;
            this.label14.Text = " ";
            // 
            // KategorieHeader
            // 
            this.KategorieHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label56});
            this.KategorieHeader.Dpi = 254F;
            this.KategorieHeader.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "Iif([Dokument.HatZwischenSummen] = False, False, ?)")});
            this.KategorieHeader.GroupFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("KategorieIndex", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            this.KategorieHeader.HeightF = 45.19088F;
            this.KategorieHeader.Name = "KategorieHeader";
            this.KategorieHeader.RepeatEveryPage = true;
            // 
            // label56
            // 
            this.label56.Dpi = 254F;
            this.label56.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "ForeColor", "Iif([IstAlternativ] = True, \'IndianRed\', ?)"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Font.Size", "Iif([IstAlternativ] = True, 9.75, ?)"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Font.Italic", "Iif([IstAlternativ] = True, True, ?)"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Font.Bold", "Iif([IstAlternativ] = True, False, ?)")});
            this.label56.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label56.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.label56.Name = "label56";
            this.label56.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label56.SizeF = new System.Drawing.SizeF(1400.7F, 45.19088F);
            this.label56.StylePriority.UseFont = false;
            this.label56.Text = "[KategorieIndex]. [Kategorie]";
            // 
            // KategorieFooter
            // 
            this.KategorieFooter.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label55,
            this.label54});
            this.KategorieFooter.Dpi = 254F;
            this.KategorieFooter.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "Iif([Dokument.HatZwischenSummen] = False, False, ?)")});
            this.KategorieFooter.HeightF = 49.0834F;
            this.KategorieFooter.Name = "KategorieFooter";
            // 
            // label55
            // 
            this.label55.CanShrink = true;
            this.label55.Dpi = 254F;
            this.label55.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([GesamtBetragAlternativ])")});
            this.label55.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label55.LocationFloat = new DevExpress.Utils.PointFloat(1304.738F, 0F);
            this.label55.Name = "label55";
            this.label55.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label55.SizeF = new System.Drawing.SizeF(381.7711F, 49.0834F);
            this.label55.StylePriority.UseFont = false;
            this.label55.StylePriority.UseTextAlignment = false;
            xrSummary1.Running = DevExpress.XtraReports.UI.SummaryRunning.Group;
            this.label55.Summary = xrSummary1;
            this.label55.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label55.TextFormatString = "{0:c2}";
            // 
            // label54
            // 
            this.label54.CanShrink = true;
            this.label54.Dpi = 254F;
            this.label54.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label54.LocationFloat = new DevExpress.Utils.PointFloat(134.1659F, 0F);
            this.label54.Name = "label54";
            this.label54.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label54.SizeF = new System.Drawing.SizeF(1170.572F, 49.0834F);
            this.label54.StylePriority.UseFont = false;
            this.label54.StylePriority.UseTextAlignment = false;
            this.label54.Text = "Summe [Kategorie]:";
            this.label54.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // ReportHeader1
            // 
            this.ReportHeader1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label30,
            this.label29,
            this.label28,
            this.label17,
            this.label68,
            this.xrLabel27,
            this.label1,
            this.label52,
            this.label51,
            this.label27,
            this.xrRichText6,
            this.xrRichText5,
            this.label26,
            this.label24,
            this.label23,
            this.label22,
            this.label21,
            this.xrRichText4,
            this.xrLabel5,
            this.richText1});
            this.ReportHeader1.Dpi = 254F;
            this.ReportHeader1.HeightF = 1032.056F;
            this.ReportHeader1.Name = "ReportHeader1";
            // 
            // label30
            // 
            this.label30.CanShrink = true;
            this.label30.Dpi = 254F;
            this.label30.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Dokument.SachbearbeiterText]")});
            this.label30.LocationFloat = new DevExpress.Utils.PointFloat(996.5399F, 652.9968F);
            this.label30.Multiline = true;
            this.label30.Name = "label30";
            this.label30.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label30.SizeF = new System.Drawing.SizeF(683.7063F, 45.19086F);
            this.label30.StylePriority.UseTextAlignment = false;
            this.label30.Text = "label30";
            this.label30.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // label29
            // 
            this.label29.CanShrink = true;
            this.label29.Dpi = 254F;
            this.label29.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Dokument.Typ]")});
            this.label29.Font = new System.Drawing.Font("Segoe UI", 16F, System.Drawing.FontStyle.Bold);
            this.label29.LocationFloat = new DevExpress.Utils.PointFloat(5.07834F, 743.3781F);
            this.label29.Name = "label29";
            this.label29.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.label29.SizeF = new System.Drawing.SizeF(1670.419F, 66.35748F);
            this.label29.Text = "Kassenbon";
            this.label29.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            // 
            // label28
            // 
            this.label28.CanShrink = true;
            this.label28.Dpi = 254F;
            this.label28.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Kunde.Kundenreferenz]")});
            this.label28.LocationFloat = new DevExpress.Utils.PointFloat(994.8511F, 698.1877F);
            this.label28.Multiline = true;
            this.label28.Name = "label28";
            this.label28.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.label28.SizeF = new System.Drawing.SizeF(685.3951F, 45.19037F);
            this.label28.StylePriority.UsePadding = false;
            this.label28.StylePriority.UseTextAlignment = false;
            this.label28.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // label17
            // 
            this.label17.CanShrink = true;
            this.label17.Dpi = 254F;
            this.label17.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Dokument.ZusatzDatumText]")});
            this.label17.LocationFloat = new DevExpress.Utils.PointFloat(994.8511F, 607.8061F);
            this.label17.Multiline = true;
            this.label17.Name = "label17";
            this.label17.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label17.SizeF = new System.Drawing.SizeF(685.3951F, 45.1908F);
            this.label17.StylePriority.UseTextAlignment = false;
            this.label17.Text = "label17";
            this.label17.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // label68
            // 
            this.label68.CanShrink = true;
            this.label68.Dpi = 254F;
            this.label68.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "Iif([Dokument.StatusCode] <> 6, False, [Dokument.StatusCode] = 6, True, ?)")});
            this.label68.Font = new System.Drawing.Font("Segoe UI", 16F, System.Drawing.FontStyle.Bold);
            this.label68.LocationFloat = new DevExpress.Utils.PointFloat(732.2603F, 517.4245F);
            this.label68.Name = "label68";
            this.label68.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label68.SizeF = new System.Drawing.SizeF(224.2344F, 209.2325F);
            this.label68.StylePriority.UseFont = false;
            this.label68.StylePriority.UseTextAlignment = false;
            this.label68.Text = "Storno";
            this.label68.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // xrLabel27
            // 
            this.xrLabel27.CanShrink = true;
            this.xrLabel27.Dpi = 254F;
            this.xrLabel27.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.xrLabel27.LocationFloat = new DevExpress.Utils.PointFloat(994.8511F, 517.4246F);
            this.xrLabel27.Multiline = true;
            this.xrLabel27.Name = "xrLabel27";
            this.xrLabel27.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel27.SizeF = new System.Drawing.SizeF(685.3951F, 45.19073F);
            this.xrLabel27.StylePriority.UseFont = false;
            this.xrLabel27.StylePriority.UseTextAlignment = false;
            this.xrLabel27.Text = "[Dokument.Typ]: [Dokument.Name]";
            this.xrLabel27.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // label1
            // 
            this.label1.CanShrink = true;
            this.label1.Dpi = 254F;
            this.label1.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Dokument.Datum]")});
            this.label1.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.label1.LocationFloat = new DevExpress.Utils.PointFloat(994.8511F, 562.6154F);
            this.label1.Multiline = true;
            this.label1.Name = "label1";
            this.label1.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label1.SizeF = new System.Drawing.SizeF(685.3951F, 45.19067F);
            this.label1.StylePriority.UseFont = false;
            this.label1.StylePriority.UseTextAlignment = false;
            this.label1.Text = "label1";
            this.label1.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label1.TextFormatString = "Datum: {0:dd.MM.yyyy}";
            // 
            // label52
            // 
            this.label52.CanShrink = true;
            this.label52.Dpi = 254F;
            this.label52.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Kunde.LiAd.Postfach]")});
            this.label52.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.label52.LocationFloat = new DevExpress.Utils.PointFloat(35.58334F, 309.6374F);
            this.label52.Multiline = true;
            this.label52.Name = "label52";
            this.label52.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label52.SizeF = new System.Drawing.SizeF(920.9115F, 40.83334F);
            this.label52.StylePriority.UseFont = false;
            this.label52.Text = "label22";
            // 
            // label51
            // 
            this.label51.CanGrow = false;
            this.label51.CanShrink = true;
            this.label51.Dpi = 254F;
            this.label51.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Dokument.Referenz]")});
            this.label51.Font = new System.Drawing.Font("Segoe UI", 8F);
            this.label51.LocationFloat = new DevExpress.Utils.PointFloat(5.07834F, 887.6138F);
            this.label51.Name = "label51";
            this.label51.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label51.SizeF = new System.Drawing.SizeF(1670.419F, 34.89209F);
            this.label51.StylePriority.UseFont = false;
            this.label51.StylePriority.UseTextAlignment = false;
            this.label51.Text = "label51";
            this.label51.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            this.label51.WordWrap = false;
            // 
            // label27
            // 
            this.label27.Dpi = 254F;
            this.label27.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Dokument.Betreff]")});
            this.label27.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label27.LocationFloat = new DevExpress.Utils.PointFloat(5.07834F, 839.7769F);
            this.label27.Name = "label27";
            this.label27.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label27.SizeF = new System.Drawing.SizeF(1670.419F, 47.83661F);
            this.label27.StylePriority.UseFont = false;
            this.label27.StylePriority.UseTextAlignment = false;
            this.label27.Text = "label27";
            this.label27.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrRichText6
            // 
            this.xrRichText6.CanShrink = true;
            this.xrRichText6.Dpi = 254F;
            this.xrRichText6.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Rtf", "[Haupttext]")});
            this.xrRichText6.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.xrRichText6.LocationFloat = new DevExpress.Utils.PointFloat(5.07834F, 982.0171F);
            this.xrRichText6.Name = "xrRichText6";
            this.xrRichText6.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 0, 0, 0, 254F);
            this.xrRichText6.SerializableRtfString = resources.GetString("xrRichText6.SerializableRtfString");
            this.xrRichText6.SizeF = new System.Drawing.SizeF(1670.419F, 34.16321F);
            this.xrRichText6.StylePriority.UseFont = false;
            this.xrRichText6.StylePriority.UsePadding = false;
            // 
            // xrRichText5
            // 
            this.xrRichText5.CanShrink = true;
            this.xrRichText5.Dpi = 254F;
            this.xrRichText5.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Rtf", "[Kopftext]")});
            this.xrRichText5.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.xrRichText5.LocationFloat = new DevExpress.Utils.PointFloat(5.07834F, 944.4532F);
            this.xrRichText5.Name = "xrRichText5";
            this.xrRichText5.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 0, 0, 0, 254F);
            this.xrRichText5.SerializableRtfString = resources.GetString("xrRichText5.SerializableRtfString");
            this.xrRichText5.SizeF = new System.Drawing.SizeF(1670.419F, 37.56396F);
            this.xrRichText5.StylePriority.UseFont = false;
            this.xrRichText5.StylePriority.UsePadding = false;
            // 
            // label26
            // 
            this.label26.CanShrink = true;
            this.label26.Dpi = 254F;
            this.label26.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Kunde.LiAd.Land]")});
            this.label26.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.label26.KeepTogether = true;
            this.label26.LocationFloat = new DevExpress.Utils.PointFloat(35.58334F, 432.1375F);
            this.label26.Multiline = true;
            this.label26.Name = "label26";
            this.label26.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label26.SizeF = new System.Drawing.SizeF(920.9115F, 38.18756F);
            this.label26.StylePriority.UseFont = false;
            this.label26.Text = "label26";
            // 
            // label24
            // 
            this.label24.CanShrink = true;
            this.label24.Dpi = 254F;
            this.label24.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Kunde.AnredeNameTitel]")});
            this.label24.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.label24.LocationFloat = new DevExpress.Utils.PointFloat(35.58334F, 271.4498F);
            this.label24.Multiline = true;
            this.label24.Name = "label24";
            this.label24.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label24.SizeF = new System.Drawing.SizeF(920.9115F, 38.18759F);
            this.label24.StylePriority.UseFont = false;
            this.label24.Text = "[Kunde.AnredeNameTitel]";
            // 
            // label23
            // 
            this.label23.CanShrink = true;
            this.label23.Dpi = 254F;
            this.label23.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Kunde.LiAd.PlzOrt]")});
            this.label23.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.label23.LocationFloat = new DevExpress.Utils.PointFloat(35.58334F, 391.3042F);
            this.label23.Multiline = true;
            this.label23.Name = "label23";
            this.label23.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label23.SizeF = new System.Drawing.SizeF(920.9115F, 40.83334F);
            this.label23.StylePriority.UseFont = false;
            this.label23.Text = "label21";
            // 
            // label22
            // 
            this.label22.CanShrink = true;
            this.label22.Dpi = 254F;
            this.label22.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Kunde.Abteilung]")});
            this.label22.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.label22.LocationFloat = new DevExpress.Utils.PointFloat(35.58334F, 230.6165F);
            this.label22.Multiline = true;
            this.label22.Name = "label22";
            this.label22.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label22.SizeF = new System.Drawing.SizeF(920.9115F, 40.83333F);
            this.label22.StylePriority.UseFont = false;
            this.label22.Text = "label22";
            // 
            // label21
            // 
            this.label21.CanShrink = true;
            this.label21.Dpi = 254F;
            this.label21.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Kunde.LiAd.Strasse]")});
            this.label21.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.label21.LocationFloat = new DevExpress.Utils.PointFloat(35.58334F, 350.4708F);
            this.label21.Multiline = true;
            this.label21.Name = "label21";
            this.label21.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label21.SizeF = new System.Drawing.SizeF(920.9115F, 40.83347F);
            this.label21.StylePriority.UseFont = false;
            this.label21.Text = "label21";
            // 
            // xrRichText4
            // 
            this.xrRichText4.Dpi = 254F;
            this.xrRichText4.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Rtf", "[Parameters.Absender]")});
            this.xrRichText4.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Underline);
            this.xrRichText4.LocationFloat = new DevExpress.Utils.PointFloat(10.58333F, 116.3132F);
            this.xrRichText4.Name = "xrRichText4";
            this.xrRichText4.SerializableRtfString = resources.GetString("xrRichText4.SerializableRtfString");
            this.xrRichText4.SizeF = new System.Drawing.SizeF(945.9115F, 34.71675F);
            this.xrRichText4.StylePriority.UseFont = false;
            // 
            // Absender
            // 
            this.Absender.Name = "Absender";
            this.Absender.Visible = false;
            // 
            // xrLabel5
            // 
            this.xrLabel5.Dpi = 254F;
            this.xrLabel5.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Kunde.Firma]")});
            this.xrLabel5.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.xrLabel5.LocationFloat = new DevExpress.Utils.PointFloat(35.58334F, 189.7831F);
            this.xrLabel5.Multiline = true;
            this.xrLabel5.Name = "xrLabel5";
            this.xrLabel5.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel5.SizeF = new System.Drawing.SizeF(920.9115F, 40.83345F);
            this.xrLabel5.StylePriority.UseFont = false;
            this.xrLabel5.Text = "xrLabel5";
            // 
            // richText1
            // 
            this.richText1.CanShrink = true;
            this.richText1.Dpi = 254F;
            this.richText1.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Rtf", "[Parameters.Kopfzeile]")});
            this.richText1.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.richText1.LocationFloat = new DevExpress.Utils.PointFloat(1117.491F, 25.00001F);
            this.richText1.Name = "richText1";
            this.richText1.SerializableRtfString = resources.GetString("richText1.SerializableRtfString");
            this.richText1.SizeF = new System.Drawing.SizeF(560.4531F, 445.325F);
            this.richText1.StylePriority.UseFont = false;
            // 
            // Kopfzeile
            // 
            this.Kopfzeile.Name = "Kopfzeile";
            this.Kopfzeile.Visible = false;
            // 
            // Zahlungen
            // 
            this.Zahlungen.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.ZahlungenDetail,
            this.ZahlungenHeader,
            this.ZahlungenFooter});
            this.Zahlungen.DataMember = "Zahlungen";
            this.Zahlungen.Dpi = 254F;
            this.Zahlungen.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "Iif([Dokument.HatZahlungen] = False, False, ?)")});
            this.Zahlungen.Font = new System.Drawing.Font("Segoe UI", 8F);
            this.Zahlungen.Level = 2;
            this.Zahlungen.Name = "Zahlungen";
            // 
            // ZahlungenDetail
            // 
            this.ZahlungenDetail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label60,
            this.label61,
            this.label58,
            this.label59});
            this.ZahlungenDetail.Dpi = 254F;
            this.ZahlungenDetail.HeightF = 39.89917F;
            this.ZahlungenDetail.Name = "ZahlungenDetail";
            this.ZahlungenDetail.SortFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("Nummer", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            // 
            // label60
            // 
            this.label60.Dpi = 254F;
            this.label60.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Text]")});
            this.label60.LocationFloat = new DevExpress.Utils.PointFloat(1109.553F, 0F);
            this.label60.Name = "label60";
            this.label60.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label60.SizeF = new System.Drawing.SizeF(337.9312F, 39.89905F);
            this.label60.Text = "label57";
            // 
            // label61
            // 
            this.label61.Dpi = 254F;
            this.label61.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Brutto]")});
            this.label61.LocationFloat = new DevExpress.Utils.PointFloat(1452.587F, 0F);
            this.label61.Name = "label61";
            this.label61.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label61.SizeF = new System.Drawing.SizeF(238.125F, 39.89905F);
            this.label61.StylePriority.UseTextAlignment = false;
            this.label61.Text = "label58";
            this.label61.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label61.TextFormatString = "{0:c2}";
            // 
            // label58
            // 
            this.label58.Dpi = 254F;
            this.label58.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Datum]")});
            this.label58.LocationFloat = new DevExpress.Utils.PointFloat(562.2657F, 0F);
            this.label58.Name = "label58";
            this.label58.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label58.SizeF = new System.Drawing.SizeF(177.2709F, 39.89917F);
            this.label58.Text = "label55";
            this.label58.TextFormatString = "{0:dd.MM.yyyy}";
            // 
            // label59
            // 
            this.label59.Dpi = 254F;
            this.label59.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Konto]")});
            this.label59.LocationFloat = new DevExpress.Utils.PointFloat(750.7811F, 0F);
            this.label59.Name = "label59";
            this.label59.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label59.SizeF = new System.Drawing.SizeF(358.7722F, 39.89905F);
            this.label59.Text = "label56";
            // 
            // ZahlungenHeader
            // 
            this.ZahlungenHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label47});
            this.ZahlungenHeader.Dpi = 254F;
            this.ZahlungenHeader.HeightF = 45.19088F;
            this.ZahlungenHeader.Name = "ZahlungenHeader";
            // 
            // label47
            // 
            this.label47.Dpi = 254F;
            this.label47.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label47.LocationFloat = new DevExpress.Utils.PointFloat(562.2657F, 0F);
            this.label47.Name = "label47";
            this.label47.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label47.SizeF = new System.Drawing.SizeF(1124.245F, 45.19088F);
            this.label47.StylePriority.UseFont = false;
            this.label47.Text = "Bisher erhaltene Zahlungen";
            // 
            // ZahlungenFooter
            // 
            this.ZahlungenFooter.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label63,
            this.line6,
            this.label62});
            this.ZahlungenFooter.Dpi = 254F;
            this.ZahlungenFooter.HeightF = 115.1701F;
            this.ZahlungenFooter.Name = "ZahlungenFooter";
            // 
            // label63
            // 
            this.label63.Dpi = 254F;
            this.label63.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Summen.OffenBetrag]")});
            this.label63.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label63.LocationFloat = new DevExpress.Utils.PointFloat(1184.323F, 24.99977F);
            this.label63.Name = "label63";
            this.label63.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label63.SizeF = new System.Drawing.SizeF(501.287F, 45.19072F);
            this.label63.StylePriority.UseFont = false;
            this.label63.StylePriority.UseTextAlignment = false;
            this.label63.Text = "label60";
            this.label63.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label63.TextFormatString = "{0:c2}";
            // 
            // line6
            // 
            this.line6.Dpi = 254F;
            this.line6.LineWidth = 2F;
            this.line6.LocationFloat = new DevExpress.Utils.PointFloat(562.2655F, 0F);
            this.line6.Name = "line6";
            this.line6.SizeF = new System.Drawing.SizeF(1123.344F, 24.99977F);
            // 
            // label62
            // 
            this.label62.Dpi = 254F;
            this.label62.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label62.LocationFloat = new DevExpress.Utils.PointFloat(566.9592F, 24.99977F);
            this.label62.Name = "label62";
            this.label62.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label62.SizeF = new System.Drawing.SizeF(542.5943F, 45.19104F);
            this.label62.StylePriority.UseFont = false;
            this.label62.StylePriority.UseTextAlignment = false;
            this.label62.Text = "Offener Betrag:";
            this.label62.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // Umsatzsteuer
            // 
            this.Umsatzsteuer.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.UmsatzsteuerDetail,
            this.UmsatzsteuerHeader,
            this.UmsatzsteuerFooter});
            this.Umsatzsteuer.DataMember = "UStListe";
            this.Umsatzsteuer.Dpi = 254F;
            this.Umsatzsteuer.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "Iif([Summen.ExtraAusweisUSt] = False, False, ?)")});
            this.Umsatzsteuer.Level = 3;
            this.Umsatzsteuer.Name = "Umsatzsteuer";
            // 
            // UmsatzsteuerDetail
            // 
            this.UmsatzsteuerDetail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label36,
            this.label71,
            this.label70,
            this.label69});
            this.UmsatzsteuerDetail.Dpi = 254F;
            this.UmsatzsteuerDetail.HeightF = 45.19083F;
            this.UmsatzsteuerDetail.KeepTogether = true;
            this.UmsatzsteuerDetail.Name = "UmsatzsteuerDetail";
            // 
            // label36
            // 
            this.label36.Dpi = 254F;
            this.label36.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Brutto]")});
            this.label36.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.label36.LocationFloat = new DevExpress.Utils.PointFloat(943.7611F, 0F);
            this.label36.Name = "label36";
            this.label36.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label36.SizeF = new System.Drawing.SizeF(254F, 45.19083F);
            this.label36.StylePriority.UseFont = false;
            this.label36.StylePriority.UseTextAlignment = false;
            this.label36.Text = "label36";
            this.label36.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label36.TextFormatString = "{0:n2}";
            // 
            // label71
            // 
            this.label71.CanShrink = true;
            this.label71.Dpi = 254F;
            this.label71.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Netto]")});
            this.label71.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.label71.LocationFloat = new DevExpress.Utils.PointFloat(1197.762F, 0F);
            this.label71.Name = "label71";
            this.label71.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label71.SizeF = new System.Drawing.SizeF(192.3379F, 45.19083F);
            this.label71.StylePriority.UseFont = false;
            this.label71.StylePriority.UseTextAlignment = false;
            this.label71.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label71.TextFormatString = "{0:c2}";
            // 
            // label70
            // 
            this.label70.CanShrink = true;
            this.label70.Dpi = 254F;
            this.label70.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Prozent]")});
            this.label70.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.label70.LocationFloat = new DevExpress.Utils.PointFloat(1390.099F, 0F);
            this.label70.Name = "label70";
            this.label70.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label70.SizeF = new System.Drawing.SizeF(132.2919F, 45.19083F);
            this.label70.StylePriority.UseFont = false;
            this.label70.StylePriority.UseTextAlignment = false;
            this.label70.Text = "label70";
            this.label70.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label70.TextFormatString = "{0:0.00%}";
            // 
            // label69
            // 
            this.label69.CanShrink = true;
            this.label69.Dpi = 254F;
            this.label69.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Betrag]")});
            this.label69.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.label69.LocationFloat = new DevExpress.Utils.PointFloat(1522.391F, 0F);
            this.label69.Name = "label69";
            this.label69.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label69.SizeF = new System.Drawing.SizeF(163.2198F, 45.19083F);
            this.label69.StylePriority.UseFont = false;
            this.label69.StylePriority.UseTextAlignment = false;
            this.label69.Text = "label69";
            this.label69.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label69.TextFormatString = "{0:c2}";
            // 
            // UmsatzsteuerHeader
            // 
            this.UmsatzsteuerHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.line7,
            this.label74,
            this.label73,
            this.label72,
            this.label35});
            this.UmsatzsteuerHeader.Dpi = 254F;
            this.UmsatzsteuerHeader.HeightF = 76.05899F;
            this.UmsatzsteuerHeader.KeepTogether = true;
            this.UmsatzsteuerHeader.Name = "UmsatzsteuerHeader";
            // 
            // line7
            // 
            this.line7.Dpi = 254F;
            this.line7.LocationFloat = new DevExpress.Utils.PointFloat(818.2247F, 49.3891F);
            this.line7.Name = "line7";
            this.line7.SizeF = new System.Drawing.SizeF(872.488F, 21.37832F);
            // 
            // label74
            // 
            this.label74.Dpi = 254F;
            this.label74.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "Iif([Summen.ExtraAusweisUSt] = False, False, ?)")});
            this.label74.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.label74.LocationFloat = new DevExpress.Utils.PointFloat(1557.468F, 3.892527F);
            this.label74.Name = "label74";
            this.label74.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label74.SizeF = new System.Drawing.SizeF(133.2443F, 53.34003F);
            this.label74.StylePriority.UseFont = false;
            this.label74.StylePriority.UseTextAlignment = false;
            this.label74.Text = "Betrag";
            this.label74.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // label73
            // 
            this.label73.Dpi = 254F;
            this.label73.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "Iif([Summen.ExtraAusweisUSt] = False, False, ?)")});
            this.label73.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.label73.LocationFloat = new DevExpress.Utils.PointFloat(1390.1F, 3.892527F);
            this.label73.Name = "label73";
            this.label73.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label73.SizeF = new System.Drawing.SizeF(132.2917F, 53.34003F);
            this.label73.StylePriority.UseFont = false;
            this.label73.StylePriority.UseTextAlignment = false;
            this.label73.Text = "% Satz";
            this.label73.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // label72
            // 
            this.label72.Dpi = 254F;
            this.label72.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "Iif([Summen.ExtraAusweisUSt] = False, False, ?)")});
            this.label72.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.label72.LocationFloat = new DevExpress.Utils.PointFloat(1197.761F, 3.892527F);
            this.label72.Name = "label72";
            this.label72.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label72.SizeF = new System.Drawing.SizeF(192.3386F, 53.34003F);
            this.label72.StylePriority.UseFont = false;
            this.label72.StylePriority.UseTextAlignment = false;
            this.label72.Text = "Netto";
            this.label72.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // label35
            // 
            this.label35.Dpi = 254F;
            this.label35.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "Iif([Summen.ExtraAusweisUSt] = False, False, ?)")});
            this.label35.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.label35.LocationFloat = new DevExpress.Utils.PointFloat(661.2565F, 3.892527F);
            this.label35.Name = "label35";
            this.label35.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 0, 0, 0, 254F);
            this.label35.SizeF = new System.Drawing.SizeF(536.5045F, 53.34003F);
            this.label35.StylePriority.UseFont = false;
            this.label35.StylePriority.UsePadding = false;
            this.label35.StylePriority.UseTextAlignment = false;
            this.label35.Text = "Ausweisung USt. Brutto";
            this.label35.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // UmsatzsteuerFooter
            // 
            this.UmsatzsteuerFooter.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label50,
            this.label40,
            this.label41,
            this.line5});
            this.UmsatzsteuerFooter.Dpi = 254F;
            this.UmsatzsteuerFooter.HeightF = 71.64922F;
            this.UmsatzsteuerFooter.KeepTogether = true;
            this.UmsatzsteuerFooter.Name = "UmsatzsteuerFooter";
            // 
            // label50
            // 
            this.label50.CanShrink = true;
            this.label50.Dpi = 254F;
            this.label50.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Summen.GesamtMwStBetrag]")});
            this.label50.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.label50.LocationFloat = new DevExpress.Utils.PointFloat(1402.812F, 26.45833F);
            this.label50.Name = "label50";
            this.label50.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label50.SizeF = new System.Drawing.SizeF(282.657F, 45.19083F);
            this.label50.StylePriority.UseFont = false;
            this.label50.StylePriority.UseTextAlignment = false;
            this.label50.Text = "label69";
            this.label50.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label50.TextFormatString = "{0:c2}";
            // 
            // label40
            // 
            this.label40.CanShrink = true;
            this.label40.Dpi = 254F;
            this.label40.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Summen.GesamtNettoBetrag]")});
            this.label40.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.label40.LocationFloat = new DevExpress.Utils.PointFloat(1197.762F, 26.45833F);
            this.label40.Name = "label40";
            this.label40.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label40.SizeF = new System.Drawing.SizeF(192.3379F, 45.19083F);
            this.label40.StylePriority.UseFont = false;
            this.label40.StylePriority.UseTextAlignment = false;
            this.label40.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label40.TextFormatString = "{0:c2}";
            // 
            // label41
            // 
            this.label41.Dpi = 254F;
            this.label41.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Summen.GesamtBruttoBetrag]")});
            this.label41.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.label41.LocationFloat = new DevExpress.Utils.PointFloat(943.7611F, 26.45833F);
            this.label41.Name = "label41";
            this.label41.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label41.SizeF = new System.Drawing.SizeF(254F, 45.19083F);
            this.label41.StylePriority.UseFont = false;
            this.label41.StylePriority.UseTextAlignment = false;
            this.label41.Text = "label36";
            this.label41.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label41.TextFormatString = "{0:n2}";
            // 
            // line5
            // 
            this.line5.Dpi = 254F;
            this.line5.LocationFloat = new DevExpress.Utils.PointFloat(818.2247F, 0F);
            this.line5.Name = "line5";
            this.line5.SizeF = new System.Drawing.SizeF(872.4872F, 21.37833F);
            // 
            // Texte
            // 
            this.Texte.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.TexteDetail});
            this.Texte.Dpi = 254F;
            this.Texte.Level = 1;
            this.Texte.Name = "Texte";
            // 
            // TexteDetail
            // 
            this.TexteDetail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrRichText7,
            this.xrRichText8});
            this.TexteDetail.Dpi = 254F;
            this.TexteDetail.HeightF = 98.98057F;
            this.TexteDetail.Name = "TexteDetail";
            // 
            // xrRichText7
            // 
            this.xrRichText7.CanShrink = true;
            this.xrRichText7.Dpi = 254F;
            this.xrRichText7.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Rtf", "[Extratext]")});
            this.xrRichText7.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.xrRichText7.LocationFloat = new DevExpress.Utils.PointFloat(7.524976F, 0F);
            this.xrRichText7.Name = "xrRichText7";
            this.xrRichText7.SerializableRtfString = resources.GetString("xrRichText7.SerializableRtfString");
            this.xrRichText7.SizeF = new System.Drawing.SizeF(1670.419F, 50.00002F);
            this.xrRichText7.StylePriority.UseFont = false;
            // 
            // xrRichText8
            // 
            this.xrRichText8.CanShrink = true;
            this.xrRichText8.Dpi = 254F;
            this.xrRichText8.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Rtf", "[Schlusstext]")});
            this.xrRichText8.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.xrRichText8.LocationFloat = new DevExpress.Utils.PointFloat(7.524976F, 50.00002F);
            this.xrRichText8.Name = "xrRichText8";
            this.xrRichText8.SerializableRtfString = resources.GetString("xrRichText8.SerializableRtfString");
            this.xrRichText8.SizeF = new System.Drawing.SizeF(1670.419F, 48.98055F);
            this.xrRichText8.StylePriority.UseFont = false;
            // 
            // RechnungReport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.TopMargin,
            this.BottomMargin,
            this.Positionen,
            this.ReportHeader1,
            this.Zahlungen,
            this.Umsatzsteuer,
            this.Texte});
            this.DisplayName = "Rechnung";
            this.Dpi = 254F;
            this.ExportOptions.Pdf.DocumentOptions.Application = "SolmeRel CyriVel 2";
            this.ExportOptions.Pdf.DocumentOptions.Subject = "Rechnung Re-11/2014";
            this.ExportOptions.Pdf.DocumentOptions.Title = "Re-11/2014";
            this.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.Margins = new System.Drawing.Printing.Margins(213, 190, 302, 239);
            this.PageHeight = 2970;
            this.PageWidth = 2100;
            this.PaperKind = System.Drawing.Printing.PaperKind.A4;
            this.Parameters.AddRange(new DevExpress.XtraReports.Parameters.Parameter[] {
            this.Kopfzeile,
            this.Fusszeile,
            this.Absender});
            this.ReportUnit = DevExpress.XtraReports.UI.ReportUnit.TenthsOfAMillimeter;
            this.SnapGridSize = 31.75F;
            this.Tag = "C:\\Users\\User\\Desktop\\SelroLor\\SelroLor\\bin\\Debug\\Vorlagen\\Vorlage-Gruppiert.repx";
            this.Version = "18.1";
            ((System.ComponentModel.ISupportInitialize)(this.xrRichText1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrRichText6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrRichText5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrRichText4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.richText1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrRichText7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrRichText8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }

        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        private DevExpress.XtraReports.UI.XRPictureBox Logo;
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
        private DevExpress.XtraReports.UI.XRRichText xrRichText1;
        private DevExpress.XtraReports.Parameters.Parameter Fusszeile;
        private DevExpress.XtraReports.UI.DetailReportBand Positionen;
        private DevExpress.XtraReports.UI.DetailBand PositionenDetail;
        private DevExpress.XtraReports.UI.XRLabel label37;
        private DevExpress.XtraReports.UI.XRLabel label34;
        private DevExpress.XtraReports.UI.XRLabel label33;
        private DevExpress.XtraReports.UI.XRLabel label32;
        private DevExpress.XtraReports.UI.XRLabel label31;
        private DevExpress.XtraReports.UI.XRLabel label39;
        private DevExpress.XtraReports.UI.XRLabel label16;
        private DevExpress.XtraReports.UI.XRLabel label25;
        private DevExpress.XtraReports.UI.XRLabel label15;
        private DevExpress.XtraReports.UI.XRLabel lblBetrag;
        private DevExpress.XtraReports.UI.XRLabel label5;
        private DevExpress.XtraReports.UI.XRLabel label6;
        private DevExpress.XtraReports.UI.XRLabel label7;
        private DevExpress.XtraReports.UI.ReportFooterBand PositonenFooter;
        private DevExpress.XtraReports.UI.XRLabel label2;
        private DevExpress.XtraReports.UI.XRLabel label65;
        private DevExpress.XtraReports.UI.XRLabel label64;
        private DevExpress.XtraReports.UI.XRLabel label67;
        private DevExpress.XtraReports.UI.XRLine line4;
        private DevExpress.XtraReports.UI.XRLine line1;
        private DevExpress.XtraReports.UI.XRLabel label9;
        private DevExpress.XtraReports.UI.XRLabel label3;
        private DevExpress.XtraReports.UI.XRLabel Gesamtsumme;
        private DevExpress.XtraReports.UI.XRLabel label4;
        private DevExpress.XtraReports.UI.XRLabel label8;
        private DevExpress.XtraReports.UI.XRLabel label10;
        private DevExpress.XtraReports.UI.XRLine line3;
        private DevExpress.XtraReports.UI.XRLabel label48;
        private DevExpress.XtraReports.UI.XRLabel label49;
        private DevExpress.XtraReports.UI.XRLabel label45;
        private DevExpress.XtraReports.UI.XRLabel label43;
        private DevExpress.XtraReports.UI.XRLabel label44;
        private DevExpress.XtraReports.UI.XRLabel label46;
        private DevExpress.XtraReports.UI.XRLabel label53;
        private DevExpress.XtraReports.UI.XRLabel label57;
        private DevExpress.XtraReports.UI.XRLabel label66;
        private DevExpress.XtraReports.UI.XRLabel label75;
        private DevExpress.XtraReports.UI.GroupHeaderBand PositionenHeader;
        private DevExpress.XtraReports.UI.XRLabel label38;
        private DevExpress.XtraReports.UI.XRLabel label11;
        private DevExpress.XtraReports.UI.XRLabel label18;
        private DevExpress.XtraReports.UI.XRLabel label13;
        private DevExpress.XtraReports.UI.XRLabel label12;
        private DevExpress.XtraReports.UI.XRLabel label20;
        private DevExpress.XtraReports.UI.XRLabel label42;
        private DevExpress.XtraReports.UI.XRLabel label19;
        private DevExpress.XtraReports.UI.XRLabel label14;
        private DevExpress.XtraReports.UI.GroupHeaderBand KategorieHeader;
        private DevExpress.XtraReports.UI.XRLabel label56;
        private DevExpress.XtraReports.UI.GroupFooterBand KategorieFooter;
        private DevExpress.XtraReports.UI.XRLabel label55;
        private DevExpress.XtraReports.UI.XRLabel label54;
        private DevExpress.XtraReports.UI.ReportHeaderBand ReportHeader1;
        private DevExpress.XtraReports.UI.XRLabel label30;
        private DevExpress.XtraReports.UI.XRLabel label29;
        private DevExpress.XtraReports.UI.XRLabel label28;
        private DevExpress.XtraReports.UI.XRLabel label17;
        private DevExpress.XtraReports.UI.XRLabel label68;
        private DevExpress.XtraReports.UI.XRLabel xrLabel27;
        private DevExpress.XtraReports.UI.XRLabel label1;
        private DevExpress.XtraReports.UI.XRLabel label52;
        private DevExpress.XtraReports.UI.XRLabel label51;
        private DevExpress.XtraReports.UI.XRLabel label27;
        private DevExpress.XtraReports.UI.XRRichText xrRichText6;
        private DevExpress.XtraReports.UI.XRRichText xrRichText5;
        private DevExpress.XtraReports.UI.XRLabel label26;
        private DevExpress.XtraReports.UI.XRLabel label24;
        private DevExpress.XtraReports.UI.XRLabel label23;
        private DevExpress.XtraReports.UI.XRLabel label22;
        private DevExpress.XtraReports.UI.XRLabel label21;
        private DevExpress.XtraReports.UI.XRRichText xrRichText4;
        private DevExpress.XtraReports.Parameters.Parameter Absender;
        private DevExpress.XtraReports.UI.XRLabel xrLabel5;
        private DevExpress.XtraReports.UI.XRRichText richText1;
        private DevExpress.XtraReports.Parameters.Parameter Kopfzeile;
        private DevExpress.XtraReports.UI.DetailReportBand Zahlungen;
        private DevExpress.XtraReports.UI.DetailBand ZahlungenDetail;
        private DevExpress.XtraReports.UI.XRLabel label60;
        private DevExpress.XtraReports.UI.XRLabel label61;
        private DevExpress.XtraReports.UI.XRLabel label58;
        private DevExpress.XtraReports.UI.XRLabel label59;
        private DevExpress.XtraReports.UI.ReportHeaderBand ZahlungenHeader;
        private DevExpress.XtraReports.UI.XRLabel label47;
        private DevExpress.XtraReports.UI.GroupFooterBand ZahlungenFooter;
        private DevExpress.XtraReports.UI.XRLabel label63;
        private DevExpress.XtraReports.UI.XRLine line6;
        private DevExpress.XtraReports.UI.XRLabel label62;
        private DevExpress.XtraReports.UI.DetailReportBand Umsatzsteuer;
        private DevExpress.XtraReports.UI.DetailBand UmsatzsteuerDetail;
        private DevExpress.XtraReports.UI.XRLabel label36;
        private DevExpress.XtraReports.UI.XRLabel label71;
        private DevExpress.XtraReports.UI.XRLabel label70;
        private DevExpress.XtraReports.UI.XRLabel label69;
        private DevExpress.XtraReports.UI.ReportHeaderBand UmsatzsteuerHeader;
        private DevExpress.XtraReports.UI.XRLine line7;
        private DevExpress.XtraReports.UI.XRLabel label74;
        private DevExpress.XtraReports.UI.XRLabel label73;
        private DevExpress.XtraReports.UI.XRLabel label72;
        private DevExpress.XtraReports.UI.XRLabel label35;
        private DevExpress.XtraReports.UI.GroupFooterBand UmsatzsteuerFooter;
        private DevExpress.XtraReports.UI.XRLabel label50;
        private DevExpress.XtraReports.UI.XRLabel label40;
        private DevExpress.XtraReports.UI.XRLabel label41;
        private DevExpress.XtraReports.UI.XRLine line5;
        private DevExpress.XtraReports.UI.DetailReportBand Texte;
        private DevExpress.XtraReports.UI.DetailBand TexteDetail;
        private DevExpress.XtraReports.UI.XRRichText xrRichText7;
        private DevExpress.XtraReports.UI.XRRichText xrRichText8;
    }
}
