namespace CS_Linked_dimensions_Net_m117
{
    public partial class CSLinkeddimensionsNetm117Form
    {
        /// <summary>
        /// The containing components.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes of the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Initialises the components for the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl_settings = new System.Windows.Forms.TabControl();
            this.tabPage_dimensions = new System.Windows.Forms.TabPage();
            this.tabPage_marks = new System.Windows.Forms.TabPage();
            this.lbl_inputObjects = new System.Windows.Forms.Label();
            this.comboBox_inputObjects = new System.Windows.Forms.ComboBox();
            this.lbl_embedPoints = new System.Windows.Forms.Label();
            this.comboBox_embedPoints = new System.Windows.Forms.ComboBox();
            this.checkBox_dimensionPart = new System.Windows.Forms.CheckBox();
            this.checkBox_linePoints = new System.Windows.Forms.CheckBox();
            this.checkBox_linkDimension = new System.Windows.Forms.CheckBox();
            this.lbl_minDistance = new System.Windows.Forms.Label();
            this.textBox_minDistance = new System.Windows.Forms.TextBox();
            this.lbl_embedFilter = new System.Windows.Forms.Label();
            this.textBox_embedFilter = new System.Windows.Forms.TextBox();
            this.lbl_concreteFilter = new System.Windows.Forms.Label();
            this.textBox_concreteFilter = new System.Windows.Forms.TextBox();
            this.lbl_dimStandard = new System.Windows.Forms.Label();
            this.textBox_dimStandard = new System.Windows.Forms.TextBox();
            this.checkBox_useDefStand = new System.Windows.Forms.CheckBox();
            this.lbl_dimUp = new System.Windows.Forms.Label();
            this.comboBox_createUpDim = new System.Windows.Forms.ComboBox();
            this.textBox_dimUpStand = new System.Windows.Forms.TextBox();
            this.lbl_dimBot = new System.Windows.Forms.Label();
            this.comboBox_createBotDim = new System.Windows.Forms.ComboBox();
            this.textBox_dimBotStand = new System.Windows.Forms.TextBox();
            this.lbl_dimLeft = new System.Windows.Forms.Label();
            this.comboBox_createLeftDim = new System.Windows.Forms.ComboBox();
            this.textBox_dimLeftStand = new System.Windows.Forms.TextBox();
            this.lbl_dimRight = new System.Windows.Forms.Label();
            this.comboBox_createRightDim = new System.Windows.Forms.ComboBox();
            this.textBox_dimRightStand = new System.Windows.Forms.TextBox();
            this.lbl_upMark = new System.Windows.Forms.Label();
            this.comboBox_upMark = new System.Windows.Forms.ComboBox();
            this.lbl_bottomMark = new System.Windows.Forms.Label();
            this.comboBox_bottomMark = new System.Windows.Forms.ComboBox();
            this.lbl_leftMark = new System.Windows.Forms.Label();
            this.comboBox_leftMark = new System.Windows.Forms.ComboBox();
            this.lbl_rightMark = new System.Windows.Forms.Label();
            this.comboBox_rightMark = new System.Windows.Forms.ComboBox();
            this.lbl_tagPosition = new System.Windows.Forms.Label();
            this.comboBox_tagPosition = new System.Windows.Forms.ComboBox();
            this.checkBox_inclPartCount = new System.Windows.Forms.CheckBox();
            this.lbl_markStandard = new System.Windows.Forms.Label();
            this.textBox_markStandard = new System.Windows.Forms.TextBox();
            this.listBox_attributes = new System.Windows.Forms.ListBox();
            this.button_addMarkItem = new System.Windows.Forms.Button();
            this.button_removeMarkItem = new System.Windows.Forms.Button();
            this.button_upMarkItem = new System.Windows.Forms.Button();
            this.button_downMarkItem = new System.Windows.Forms.Button();
            this.button_editMarkItem = new System.Windows.Forms.Button();
            this.listBox_markItems = new System.Windows.Forms.ListBox();
            this.textBox_markItems = new System.Windows.Forms.TextBox();
            this.lbl_unit = new System.Windows.Forms.Label();
            this.comboBox_unit = new System.Windows.Forms.ComboBox();
            this.lbl_format = new System.Windows.Forms.Label();
            this.comboBox_format = new System.Windows.Forms.ComboBox();
            this.lbl_precision = new System.Windows.Forms.Label();
            this.comboBox_precision = new System.Windows.Forms.ComboBox();
            this.button_ok = new System.Windows.Forms.Button();
            this.button_apply = new System.Windows.Forms.Button();
            this.button_cancel = new System.Windows.Forms.Button();
            this.tabControl_settings.SuspendLayout();
            this.SuspendLayout();
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.lbl_inputObjects, null);
            this.structuresExtender.SetAttributeTypeName(this.lbl_inputObjects, null);
            this.structuresExtender.SetBindPropertyName(this.lbl_inputObjects, null);
            this.lbl_inputObjects.Location = new System.Drawing.Point(12, 15);
            this.lbl_inputObjects.Name = "lbl_inputObjects";
            this.lbl_inputObjects.Size = new System.Drawing.Size(150, 13);
            this.lbl_inputObjects.Text = "Объекты";
            this.lbl_inputObjects.AutoSize = true;
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.comboBox_inputObjects, "inputObjects");
            this.structuresExtender.SetAttributeTypeName(this.comboBox_inputObjects, "Integer");
            this.structuresExtender.SetBindPropertyName(this.comboBox_inputObjects, "SelectedIndex");
            this.comboBox_inputObjects.Location = new System.Drawing.Point(180, 12);
            this.comboBox_inputObjects.Name = "comboBox_inputObjects";
            this.comboBox_inputObjects.Size = new System.Drawing.Size(200, 21);
            this.comboBox_inputObjects.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_inputObjects.Items.AddRange(new object[] {"Закладные", "Закладные и детали", "Детали"});
            this.comboBox_inputObjects.SelectedIndex = 0;
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.lbl_embedPoints, null);
            this.structuresExtender.SetAttributeTypeName(this.lbl_embedPoints, null);
            this.structuresExtender.SetBindPropertyName(this.lbl_embedPoints, null);
            this.lbl_embedPoints.Location = new System.Drawing.Point(12, 45);
            this.lbl_embedPoints.Name = "lbl_embedPoints";
            this.lbl_embedPoints.Size = new System.Drawing.Size(150, 13);
            this.lbl_embedPoints.Text = "Точки закладных";
            this.lbl_embedPoints.AutoSize = true;
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.comboBox_embedPoints, "embedPoints");
            this.structuresExtender.SetAttributeTypeName(this.comboBox_embedPoints, "Integer");
            this.structuresExtender.SetBindPropertyName(this.comboBox_embedPoints, "SelectedIndex");
            this.comboBox_embedPoints.Location = new System.Drawing.Point(180, 42);
            this.comboBox_embedPoints.Name = "comboBox_embedPoints";
            this.comboBox_embedPoints.Size = new System.Drawing.Size(200, 21);
            this.comboBox_embedPoints.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_embedPoints.Items.AddRange(new object[] {"Первая точка", "Вторая точка", "Обе точки", "Середина"});
            this.comboBox_embedPoints.SelectedIndex = 0;
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.checkBox_dimensionPart, "dimensionPart");
            this.structuresExtender.SetAttributeTypeName(this.checkBox_dimensionPart, "Integer");
            this.structuresExtender.SetBindPropertyName(this.checkBox_dimensionPart, "Checked");
            this.checkBox_dimensionPart.Location = new System.Drawing.Point(12, 72);
            this.checkBox_dimensionPart.Name = "checkBox_dimensionPart";
            this.checkBox_dimensionPart.Size = new System.Drawing.Size(300, 17);
            this.checkBox_dimensionPart.Text = "Сборка целиком";
            this.checkBox_dimensionPart.AutoSize = true;
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.checkBox_linePoints, "linePoints");
            this.structuresExtender.SetAttributeTypeName(this.checkBox_linePoints, "Integer");
            this.structuresExtender.SetBindPropertyName(this.checkBox_linePoints, "Checked");
            this.checkBox_linePoints.Location = new System.Drawing.Point(12, 95);
            this.checkBox_linePoints.Name = "checkBox_linePoints";
            this.checkBox_linePoints.Size = new System.Drawing.Size(300, 17);
            this.checkBox_linePoints.Text = "Опорная линия";
            this.checkBox_linePoints.AutoSize = true;
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.checkBox_linkDimension, "linkDimension");
            this.structuresExtender.SetAttributeTypeName(this.checkBox_linkDimension, "Integer");
            this.structuresExtender.SetBindPropertyName(this.checkBox_linkDimension, "Checked");
            this.checkBox_linkDimension.Location = new System.Drawing.Point(12, 118);
            this.checkBox_linkDimension.Name = "checkBox_linkDimension";
            this.checkBox_linkDimension.Size = new System.Drawing.Size(300, 17);
            this.checkBox_linkDimension.Text = "Связать размеры";
            this.checkBox_linkDimension.AutoSize = true;
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.lbl_minDistance, null);
            this.structuresExtender.SetAttributeTypeName(this.lbl_minDistance, null);
            this.structuresExtender.SetBindPropertyName(this.lbl_minDistance, null);
            this.lbl_minDistance.Location = new System.Drawing.Point(12, 147);
            this.lbl_minDistance.Name = "lbl_minDistance";
            this.lbl_minDistance.Size = new System.Drawing.Size(150, 13);
            this.lbl_minDistance.Text = "Мин. расстояние";
            this.lbl_minDistance.AutoSize = true;
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.textBox_minDistance, "minDistance");
            this.structuresExtender.SetAttributeTypeName(this.textBox_minDistance, "Double");
            this.structuresExtender.SetBindPropertyName(this.textBox_minDistance, "Text");
            this.textBox_minDistance.Location = new System.Drawing.Point(180, 144);
            this.textBox_minDistance.Name = "textBox_minDistance";
            this.textBox_minDistance.Size = new System.Drawing.Size(100, 20);
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.lbl_embedFilter, null);
            this.structuresExtender.SetAttributeTypeName(this.lbl_embedFilter, null);
            this.structuresExtender.SetBindPropertyName(this.lbl_embedFilter, null);
            this.lbl_embedFilter.Location = new System.Drawing.Point(12, 175);
            this.lbl_embedFilter.Name = "lbl_embedFilter";
            this.lbl_embedFilter.Size = new System.Drawing.Size(150, 13);
            this.lbl_embedFilter.Text = "Фильтр закладных";
            this.lbl_embedFilter.AutoSize = true;
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.textBox_embedFilter, "embedFilter");
            this.structuresExtender.SetAttributeTypeName(this.textBox_embedFilter, "String");
            this.structuresExtender.SetBindPropertyName(this.textBox_embedFilter, "Text");
            this.textBox_embedFilter.Location = new System.Drawing.Point(180, 172);
            this.textBox_embedFilter.Name = "textBox_embedFilter";
            this.textBox_embedFilter.Size = new System.Drawing.Size(200, 20);
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.lbl_concreteFilter, null);
            this.structuresExtender.SetAttributeTypeName(this.lbl_concreteFilter, null);
            this.structuresExtender.SetBindPropertyName(this.lbl_concreteFilter, null);
            this.lbl_concreteFilter.Location = new System.Drawing.Point(12, 203);
            this.lbl_concreteFilter.Name = "lbl_concreteFilter";
            this.lbl_concreteFilter.Size = new System.Drawing.Size(150, 13);
            this.lbl_concreteFilter.Text = "Фильтр бетона";
            this.lbl_concreteFilter.AutoSize = true;
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.textBox_concreteFilter, "concreteFilter");
            this.structuresExtender.SetAttributeTypeName(this.textBox_concreteFilter, "String");
            this.structuresExtender.SetBindPropertyName(this.textBox_concreteFilter, "Text");
            this.textBox_concreteFilter.Location = new System.Drawing.Point(180, 200);
            this.textBox_concreteFilter.Name = "textBox_concreteFilter";
            this.textBox_concreteFilter.Size = new System.Drawing.Size(200, 20);
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.lbl_dimStandard, null);
            this.structuresExtender.SetAttributeTypeName(this.lbl_dimStandard, null);
            this.structuresExtender.SetBindPropertyName(this.lbl_dimStandard, null);
            this.lbl_dimStandard.Location = new System.Drawing.Point(12, 231);
            this.lbl_dimStandard.Name = "lbl_dimStandard";
            this.lbl_dimStandard.Size = new System.Drawing.Size(150, 13);
            this.lbl_dimStandard.Text = "Стандарт размеров";
            this.lbl_dimStandard.AutoSize = true;
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.textBox_dimStandard, "dimStandard");
            this.structuresExtender.SetAttributeTypeName(this.textBox_dimStandard, "String");
            this.structuresExtender.SetBindPropertyName(this.textBox_dimStandard, "Text");
            this.textBox_dimStandard.Location = new System.Drawing.Point(180, 228);
            this.textBox_dimStandard.Name = "textBox_dimStandard";
            this.textBox_dimStandard.Size = new System.Drawing.Size(200, 20);
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.checkBox_useDefStand, "useDefStand");
            this.structuresExtender.SetAttributeTypeName(this.checkBox_useDefStand, "Integer");
            this.structuresExtender.SetBindPropertyName(this.checkBox_useDefStand, "Checked");
            this.checkBox_useDefStand.Location = new System.Drawing.Point(12, 256);
            this.checkBox_useDefStand.Name = "checkBox_useDefStand";
            this.checkBox_useDefStand.Size = new System.Drawing.Size(300, 17);
            this.checkBox_useDefStand.Text = "Общий стандарт для всех сторон";
            this.checkBox_useDefStand.AutoSize = true;
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.lbl_dimUp, null);
            this.structuresExtender.SetAttributeTypeName(this.lbl_dimUp, null);
            this.structuresExtender.SetBindPropertyName(this.lbl_dimUp, null);
            this.lbl_dimUp.Location = new System.Drawing.Point(12, 289);
            this.lbl_dimUp.Name = "lbl_dimUp";
            this.lbl_dimUp.Size = new System.Drawing.Size(150, 13);
            this.lbl_dimUp.Text = "Сверху";
            this.lbl_dimUp.AutoSize = true;
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.comboBox_createUpDim, "createUpDim");
            this.structuresExtender.SetAttributeTypeName(this.comboBox_createUpDim, "Integer");
            this.structuresExtender.SetBindPropertyName(this.comboBox_createUpDim, "SelectedIndex");
            this.comboBox_createUpDim.Location = new System.Drawing.Point(180, 286);
            this.comboBox_createUpDim.Name = "comboBox_createUpDim";
            this.comboBox_createUpDim.Size = new System.Drawing.Size(80, 21);
            this.comboBox_createUpDim.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_createUpDim.Items.AddRange(new object[] {"Да", "Нет"});
            this.comboBox_createUpDim.SelectedIndex = 0;
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.textBox_dimUpStand, "dimUpStand");
            this.structuresExtender.SetAttributeTypeName(this.textBox_dimUpStand, "String");
            this.structuresExtender.SetBindPropertyName(this.textBox_dimUpStand, "Text");
            this.textBox_dimUpStand.Location = new System.Drawing.Point(270, 286);
            this.textBox_dimUpStand.Name = "textBox_dimUpStand";
            this.textBox_dimUpStand.Size = new System.Drawing.Size(200, 20);
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.lbl_dimBot, null);
            this.structuresExtender.SetAttributeTypeName(this.lbl_dimBot, null);
            this.structuresExtender.SetBindPropertyName(this.lbl_dimBot, null);
            this.lbl_dimBot.Location = new System.Drawing.Point(12, 317);
            this.lbl_dimBot.Name = "lbl_dimBot";
            this.lbl_dimBot.Size = new System.Drawing.Size(150, 13);
            this.lbl_dimBot.Text = "Снизу";
            this.lbl_dimBot.AutoSize = true;
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.comboBox_createBotDim, "createBotDim");
            this.structuresExtender.SetAttributeTypeName(this.comboBox_createBotDim, "Integer");
            this.structuresExtender.SetBindPropertyName(this.comboBox_createBotDim, "SelectedIndex");
            this.comboBox_createBotDim.Location = new System.Drawing.Point(180, 314);
            this.comboBox_createBotDim.Name = "comboBox_createBotDim";
            this.comboBox_createBotDim.Size = new System.Drawing.Size(80, 21);
            this.comboBox_createBotDim.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_createBotDim.Items.AddRange(new object[] {"Да", "Нет"});
            this.comboBox_createBotDim.SelectedIndex = 0;
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.textBox_dimBotStand, "dimBotStand");
            this.structuresExtender.SetAttributeTypeName(this.textBox_dimBotStand, "String");
            this.structuresExtender.SetBindPropertyName(this.textBox_dimBotStand, "Text");
            this.textBox_dimBotStand.Location = new System.Drawing.Point(270, 314);
            this.textBox_dimBotStand.Name = "textBox_dimBotStand";
            this.textBox_dimBotStand.Size = new System.Drawing.Size(200, 20);
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.lbl_dimLeft, null);
            this.structuresExtender.SetAttributeTypeName(this.lbl_dimLeft, null);
            this.structuresExtender.SetBindPropertyName(this.lbl_dimLeft, null);
            this.lbl_dimLeft.Location = new System.Drawing.Point(12, 345);
            this.lbl_dimLeft.Name = "lbl_dimLeft";
            this.lbl_dimLeft.Size = new System.Drawing.Size(150, 13);
            this.lbl_dimLeft.Text = "Слева";
            this.lbl_dimLeft.AutoSize = true;
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.comboBox_createLeftDim, "createLeftDim");
            this.structuresExtender.SetAttributeTypeName(this.comboBox_createLeftDim, "Integer");
            this.structuresExtender.SetBindPropertyName(this.comboBox_createLeftDim, "SelectedIndex");
            this.comboBox_createLeftDim.Location = new System.Drawing.Point(180, 342);
            this.comboBox_createLeftDim.Name = "comboBox_createLeftDim";
            this.comboBox_createLeftDim.Size = new System.Drawing.Size(80, 21);
            this.comboBox_createLeftDim.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_createLeftDim.Items.AddRange(new object[] {"Да", "Нет"});
            this.comboBox_createLeftDim.SelectedIndex = 0;
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.textBox_dimLeftStand, "dimLeftStand");
            this.structuresExtender.SetAttributeTypeName(this.textBox_dimLeftStand, "String");
            this.structuresExtender.SetBindPropertyName(this.textBox_dimLeftStand, "Text");
            this.textBox_dimLeftStand.Location = new System.Drawing.Point(270, 342);
            this.textBox_dimLeftStand.Name = "textBox_dimLeftStand";
            this.textBox_dimLeftStand.Size = new System.Drawing.Size(200, 20);
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.lbl_dimRight, null);
            this.structuresExtender.SetAttributeTypeName(this.lbl_dimRight, null);
            this.structuresExtender.SetBindPropertyName(this.lbl_dimRight, null);
            this.lbl_dimRight.Location = new System.Drawing.Point(12, 373);
            this.lbl_dimRight.Name = "lbl_dimRight";
            this.lbl_dimRight.Size = new System.Drawing.Size(150, 13);
            this.lbl_dimRight.Text = "Справа";
            this.lbl_dimRight.AutoSize = true;
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.comboBox_createRightDim, "createRightDim");
            this.structuresExtender.SetAttributeTypeName(this.comboBox_createRightDim, "Integer");
            this.structuresExtender.SetBindPropertyName(this.comboBox_createRightDim, "SelectedIndex");
            this.comboBox_createRightDim.Location = new System.Drawing.Point(180, 370);
            this.comboBox_createRightDim.Name = "comboBox_createRightDim";
            this.comboBox_createRightDim.Size = new System.Drawing.Size(80, 21);
            this.comboBox_createRightDim.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_createRightDim.Items.AddRange(new object[] {"Да", "Нет"});
            this.comboBox_createRightDim.SelectedIndex = 0;
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.textBox_dimRightStand, "dimRightStand");
            this.structuresExtender.SetAttributeTypeName(this.textBox_dimRightStand, "String");
            this.structuresExtender.SetBindPropertyName(this.textBox_dimRightStand, "Text");
            this.textBox_dimRightStand.Location = new System.Drawing.Point(270, 370);
            this.textBox_dimRightStand.Name = "textBox_dimRightStand";
            this.textBox_dimRightStand.Size = new System.Drawing.Size(200, 20);
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.lbl_upMark, null);
            this.structuresExtender.SetAttributeTypeName(this.lbl_upMark, null);
            this.structuresExtender.SetBindPropertyName(this.lbl_upMark, null);
            this.lbl_upMark.Location = new System.Drawing.Point(12, 15);
            this.lbl_upMark.Name = "lbl_upMark";
            this.lbl_upMark.Size = new System.Drawing.Size(150, 13);
            this.lbl_upMark.Text = "Сверху";
            this.lbl_upMark.AutoSize = true;
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.comboBox_upMark, "upMark");
            this.structuresExtender.SetAttributeTypeName(this.comboBox_upMark, "Integer");
            this.structuresExtender.SetBindPropertyName(this.comboBox_upMark, "SelectedIndex");
            this.comboBox_upMark.Location = new System.Drawing.Point(180, 12);
            this.comboBox_upMark.Name = "comboBox_upMark";
            this.comboBox_upMark.Size = new System.Drawing.Size(200, 21);
            this.comboBox_upMark.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_upMark.Items.AddRange(new object[] {"Нет", "Слева внутри справа", "Слева внутри слева", "Слева снаружи", "Справа внутри слева", "Справа внутри справа", "Справа снаружи"});
            this.comboBox_upMark.SelectedIndex = 0;
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.lbl_bottomMark, null);
            this.structuresExtender.SetAttributeTypeName(this.lbl_bottomMark, null);
            this.structuresExtender.SetBindPropertyName(this.lbl_bottomMark, null);
            this.lbl_bottomMark.Location = new System.Drawing.Point(12, 43);
            this.lbl_bottomMark.Name = "lbl_bottomMark";
            this.lbl_bottomMark.Size = new System.Drawing.Size(150, 13);
            this.lbl_bottomMark.Text = "Снизу";
            this.lbl_bottomMark.AutoSize = true;
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.comboBox_bottomMark, "bottomMark");
            this.structuresExtender.SetAttributeTypeName(this.comboBox_bottomMark, "Integer");
            this.structuresExtender.SetBindPropertyName(this.comboBox_bottomMark, "SelectedIndex");
            this.comboBox_bottomMark.Location = new System.Drawing.Point(180, 40);
            this.comboBox_bottomMark.Name = "comboBox_bottomMark";
            this.comboBox_bottomMark.Size = new System.Drawing.Size(200, 21);
            this.comboBox_bottomMark.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_bottomMark.Items.AddRange(new object[] {"Нет", "Слева внутри справа", "Слева внутри слева", "Слева снаружи", "Справа внутри слева", "Справа внутри справа", "Справа снаружи"});
            this.comboBox_bottomMark.SelectedIndex = 0;
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.lbl_leftMark, null);
            this.structuresExtender.SetAttributeTypeName(this.lbl_leftMark, null);
            this.structuresExtender.SetBindPropertyName(this.lbl_leftMark, null);
            this.lbl_leftMark.Location = new System.Drawing.Point(12, 71);
            this.lbl_leftMark.Name = "lbl_leftMark";
            this.lbl_leftMark.Size = new System.Drawing.Size(150, 13);
            this.lbl_leftMark.Text = "Слева";
            this.lbl_leftMark.AutoSize = true;
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.comboBox_leftMark, "leftMark");
            this.structuresExtender.SetAttributeTypeName(this.comboBox_leftMark, "Integer");
            this.structuresExtender.SetBindPropertyName(this.comboBox_leftMark, "SelectedIndex");
            this.comboBox_leftMark.Location = new System.Drawing.Point(180, 68);
            this.comboBox_leftMark.Name = "comboBox_leftMark";
            this.comboBox_leftMark.Size = new System.Drawing.Size(200, 21);
            this.comboBox_leftMark.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_leftMark.Items.AddRange(new object[] {"Нет", "Слева внутри справа", "Слева внутри слева", "Слева снаружи", "Справа внутри слева", "Справа внутри справа", "Справа снаружи"});
            this.comboBox_leftMark.SelectedIndex = 0;
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.lbl_rightMark, null);
            this.structuresExtender.SetAttributeTypeName(this.lbl_rightMark, null);
            this.structuresExtender.SetBindPropertyName(this.lbl_rightMark, null);
            this.lbl_rightMark.Location = new System.Drawing.Point(12, 99);
            this.lbl_rightMark.Name = "lbl_rightMark";
            this.lbl_rightMark.Size = new System.Drawing.Size(150, 13);
            this.lbl_rightMark.Text = "Справа";
            this.lbl_rightMark.AutoSize = true;
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.comboBox_rightMark, "rightMark");
            this.structuresExtender.SetAttributeTypeName(this.comboBox_rightMark, "Integer");
            this.structuresExtender.SetBindPropertyName(this.comboBox_rightMark, "SelectedIndex");
            this.comboBox_rightMark.Location = new System.Drawing.Point(180, 96);
            this.comboBox_rightMark.Name = "comboBox_rightMark";
            this.comboBox_rightMark.Size = new System.Drawing.Size(200, 21);
            this.comboBox_rightMark.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_rightMark.Items.AddRange(new object[] {"Нет", "Слева внутри справа", "Слева внутри слева", "Слева снаружи", "Справа внутри слева", "Справа внутри справа", "Справа снаружи"});
            this.comboBox_rightMark.SelectedIndex = 0;
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.lbl_tagPosition, null);
            this.structuresExtender.SetAttributeTypeName(this.lbl_tagPosition, null);
            this.structuresExtender.SetBindPropertyName(this.lbl_tagPosition, null);
            this.lbl_tagPosition.Location = new System.Drawing.Point(12, 127);
            this.lbl_tagPosition.Name = "lbl_tagPosition";
            this.lbl_tagPosition.Size = new System.Drawing.Size(150, 13);
            this.lbl_tagPosition.Text = "Положение марки";
            this.lbl_tagPosition.AutoSize = true;
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.comboBox_tagPosition, "tagPosition");
            this.structuresExtender.SetAttributeTypeName(this.comboBox_tagPosition, "Integer");
            this.structuresExtender.SetBindPropertyName(this.comboBox_tagPosition, "SelectedIndex");
            this.comboBox_tagPosition.Location = new System.Drawing.Point(180, 124);
            this.comboBox_tagPosition.Name = "comboBox_tagPosition";
            this.comboBox_tagPosition.Size = new System.Drawing.Size(200, 21);
            this.comboBox_tagPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_tagPosition.Items.AddRange(new object[] {"Над линией", "По центру", "Под линией"});
            this.comboBox_tagPosition.SelectedIndex = 0;
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.checkBox_inclPartCount, "inclPartCount");
            this.structuresExtender.SetAttributeTypeName(this.checkBox_inclPartCount, "Integer");
            this.structuresExtender.SetBindPropertyName(this.checkBox_inclPartCount, "Checked");
            this.checkBox_inclPartCount.Location = new System.Drawing.Point(12, 153);
            this.checkBox_inclPartCount.Name = "checkBox_inclPartCount";
            this.checkBox_inclPartCount.Size = new System.Drawing.Size(300, 17);
            this.checkBox_inclPartCount.Text = "Количество деталей";
            this.checkBox_inclPartCount.AutoSize = true;
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.lbl_markStandard, null);
            this.structuresExtender.SetAttributeTypeName(this.lbl_markStandard, null);
            this.structuresExtender.SetBindPropertyName(this.lbl_markStandard, null);
            this.lbl_markStandard.Location = new System.Drawing.Point(12, 181);
            this.lbl_markStandard.Name = "lbl_markStandard";
            this.lbl_markStandard.Size = new System.Drawing.Size(150, 13);
            this.lbl_markStandard.Text = "Стандарт марки";
            this.lbl_markStandard.AutoSize = true;
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.textBox_markStandard, "markStandard");
            this.structuresExtender.SetAttributeTypeName(this.textBox_markStandard, "String");
            this.structuresExtender.SetBindPropertyName(this.textBox_markStandard, "Text");
            this.textBox_markStandard.Location = new System.Drawing.Point(180, 178);
            this.textBox_markStandard.Name = "textBox_markStandard";
            this.textBox_markStandard.Size = new System.Drawing.Size(200, 20);
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.listBox_attributes, null);
            this.structuresExtender.SetAttributeTypeName(this.listBox_attributes, null);
            this.structuresExtender.SetBindPropertyName(this.listBox_attributes, null);
            this.listBox_attributes.Location = new System.Drawing.Point(12, 210);
            this.listBox_attributes.Name = "listBox_attributes";
            this.listBox_attributes.Size = new System.Drawing.Size(160, 160);
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.button_addMarkItem, null);
            this.structuresExtender.SetAttributeTypeName(this.button_addMarkItem, null);
            this.structuresExtender.SetBindPropertyName(this.button_addMarkItem, null);
            this.button_addMarkItem.Location = new System.Drawing.Point(180, 210);
            this.button_addMarkItem.Name = "button_addMarkItem";
            this.button_addMarkItem.Size = new System.Drawing.Size(80, 23);
            this.button_addMarkItem.Text = ">";
            this.button_addMarkItem.UseVisualStyleBackColor = true;
            this.button_addMarkItem.Click += new System.EventHandler(this.button_addMarkItem_Click);
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.button_removeMarkItem, null);
            this.structuresExtender.SetAttributeTypeName(this.button_removeMarkItem, null);
            this.structuresExtender.SetBindPropertyName(this.button_removeMarkItem, null);
            this.button_removeMarkItem.Location = new System.Drawing.Point(180, 240);
            this.button_removeMarkItem.Name = "button_removeMarkItem";
            this.button_removeMarkItem.Size = new System.Drawing.Size(80, 23);
            this.button_removeMarkItem.Text = "<";
            this.button_removeMarkItem.UseVisualStyleBackColor = true;
            this.button_removeMarkItem.Click += new System.EventHandler(this.button_removeMarkItem_Click);
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.button_upMarkItem, null);
            this.structuresExtender.SetAttributeTypeName(this.button_upMarkItem, null);
            this.structuresExtender.SetBindPropertyName(this.button_upMarkItem, null);
            this.button_upMarkItem.Location = new System.Drawing.Point(180, 270);
            this.button_upMarkItem.Name = "button_upMarkItem";
            this.button_upMarkItem.Size = new System.Drawing.Size(80, 23);
            this.button_upMarkItem.Text = "Вверх";
            this.button_upMarkItem.UseVisualStyleBackColor = true;
            this.button_upMarkItem.Click += new System.EventHandler(this.button_upMarkItem_Click);
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.button_downMarkItem, null);
            this.structuresExtender.SetAttributeTypeName(this.button_downMarkItem, null);
            this.structuresExtender.SetBindPropertyName(this.button_downMarkItem, null);
            this.button_downMarkItem.Location = new System.Drawing.Point(180, 300);
            this.button_downMarkItem.Name = "button_downMarkItem";
            this.button_downMarkItem.Size = new System.Drawing.Size(80, 23);
            this.button_downMarkItem.Text = "Вниз";
            this.button_downMarkItem.UseVisualStyleBackColor = true;
            this.button_downMarkItem.Click += new System.EventHandler(this.button_downMarkItem_Click);
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.button_editMarkItem, null);
            this.structuresExtender.SetAttributeTypeName(this.button_editMarkItem, null);
            this.structuresExtender.SetBindPropertyName(this.button_editMarkItem, null);
            this.button_editMarkItem.Location = new System.Drawing.Point(180, 330);
            this.button_editMarkItem.Name = "button_editMarkItem";
            this.button_editMarkItem.Size = new System.Drawing.Size(80, 23);
            this.button_editMarkItem.Text = "Изменить";
            this.button_editMarkItem.UseVisualStyleBackColor = true;
            this.button_editMarkItem.Click += new System.EventHandler(this.button_editMarkItem_Click);
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.listBox_markItems, null);
            this.structuresExtender.SetAttributeTypeName(this.listBox_markItems, null);
            this.structuresExtender.SetBindPropertyName(this.listBox_markItems, null);
            this.listBox_markItems.Location = new System.Drawing.Point(268, 210);
            this.listBox_markItems.Name = "listBox_markItems";
            this.listBox_markItems.Size = new System.Drawing.Size(200, 160);
            this.listBox_markItems.SelectedIndexChanged += new System.EventHandler(this.listBox_markItems_SelectedIndexChanged);
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.textBox_markItems, "markItems");
            this.structuresExtender.SetAttributeTypeName(this.textBox_markItems, "String");
            this.structuresExtender.SetBindPropertyName(this.textBox_markItems, "Text");
            this.textBox_markItems.Location = new System.Drawing.Point(12, 378);
            this.textBox_markItems.Name = "textBox_markItems";
            this.textBox_markItems.Size = new System.Drawing.Size(456, 20);
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.lbl_unit, null);
            this.structuresExtender.SetAttributeTypeName(this.lbl_unit, null);
            this.structuresExtender.SetBindPropertyName(this.lbl_unit, null);
            this.lbl_unit.Location = new System.Drawing.Point(12, 408);
            this.lbl_unit.Name = "lbl_unit";
            this.lbl_unit.Size = new System.Drawing.Size(150, 13);
            this.lbl_unit.Text = "Единицы";
            this.lbl_unit.AutoSize = true;
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.comboBox_unit, null);
            this.structuresExtender.SetAttributeTypeName(this.comboBox_unit, null);
            this.structuresExtender.SetBindPropertyName(this.comboBox_unit, null);
            this.comboBox_unit.Location = new System.Drawing.Point(12, 424);
            this.comboBox_unit.Name = "comboBox_unit";
            this.comboBox_unit.Size = new System.Drawing.Size(140, 21);
            this.comboBox_unit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_unit.Items.AddRange(new object[] {"авто", "мм", "см", "м", "дюйм", "фут"});
            this.comboBox_unit.SelectedIndexChanged += new System.EventHandler(this.comboBox_unit_SelectedIndexChanged);
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.lbl_format, null);
            this.structuresExtender.SetAttributeTypeName(this.lbl_format, null);
            this.structuresExtender.SetBindPropertyName(this.lbl_format, null);
            this.lbl_format.Location = new System.Drawing.Point(172, 408);
            this.lbl_format.Name = "lbl_format";
            this.lbl_format.Size = new System.Drawing.Size(150, 13);
            this.lbl_format.Text = "Формат";
            this.lbl_format.AutoSize = true;
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.comboBox_format, null);
            this.structuresExtender.SetAttributeTypeName(this.comboBox_format, null);
            this.structuresExtender.SetBindPropertyName(this.comboBox_format, null);
            this.comboBox_format.Location = new System.Drawing.Point(172, 424);
            this.comboBox_format.Name = "comboBox_format";
            this.comboBox_format.Size = new System.Drawing.Size(140, 21);
            this.comboBox_format.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_format.Items.AddRange(new object[] {"0", "0.0", "0.00", "0.000", "авто"});
            this.comboBox_format.SelectedIndexChanged += new System.EventHandler(this.comboBox_format_SelectedIndexChanged);
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.lbl_precision, null);
            this.structuresExtender.SetAttributeTypeName(this.lbl_precision, null);
            this.structuresExtender.SetBindPropertyName(this.lbl_precision, null);
            this.lbl_precision.Location = new System.Drawing.Point(332, 408);
            this.lbl_precision.Name = "lbl_precision";
            this.lbl_precision.Size = new System.Drawing.Size(150, 13);
            this.lbl_precision.Text = "Точность";
            this.lbl_precision.AutoSize = true;
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.comboBox_precision, null);
            this.structuresExtender.SetAttributeTypeName(this.comboBox_precision, null);
            this.structuresExtender.SetBindPropertyName(this.comboBox_precision, null);
            this.comboBox_precision.Location = new System.Drawing.Point(332, 424);
            this.comboBox_precision.Name = "comboBox_precision";
            this.comboBox_precision.Size = new System.Drawing.Size(140, 21);
            this.comboBox_precision.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_precision.Items.AddRange(new object[] {"0.001", "0.01", "0.1", "1", "10", "100"});
            this.comboBox_precision.SelectedIndexChanged += new System.EventHandler(this.comboBox_precision_SelectedIndexChanged);
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.button_ok, null);
            this.structuresExtender.SetAttributeTypeName(this.button_ok, null);
            this.structuresExtender.SetBindPropertyName(this.button_ok, null);
            this.button_ok.Location = new System.Drawing.Point(12, 496);
            this.button_ok.Name = "button_ok";
            this.button_ok.Size = new System.Drawing.Size(92, 23);
            this.button_ok.Text = "OK";
            this.button_ok.UseVisualStyleBackColor = true;
            this.button_ok.Click += new System.EventHandler(this.button_ok_Click);
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.button_apply, null);
            this.structuresExtender.SetAttributeTypeName(this.button_apply, null);
            this.structuresExtender.SetBindPropertyName(this.button_apply, null);
            this.button_apply.Location = new System.Drawing.Point(112, 496);
            this.button_apply.Name = "button_apply";
            this.button_apply.Size = new System.Drawing.Size(92, 23);
            this.button_apply.Text = "Применить";
            this.button_apply.UseVisualStyleBackColor = true;
            this.button_apply.Click += new System.EventHandler(this.button_apply_Click);
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.button_cancel, null);
            this.structuresExtender.SetAttributeTypeName(this.button_cancel, null);
            this.structuresExtender.SetBindPropertyName(this.button_cancel, null);
            this.button_cancel.Location = new System.Drawing.Point(212, 496);
            this.button_cancel.Name = "button_cancel";
            this.button_cancel.Size = new System.Drawing.Size(92, 23);
            this.button_cancel.Text = "Отмена";
            this.button_cancel.UseVisualStyleBackColor = true;
            this.button_cancel.Click += new System.EventHandler(this.button_cancel_Click);
            // 
            // tabPage_dimensions
            // 
            this.tabPage_dimensions.Controls.Add(this.lbl_inputObjects);
            this.tabPage_dimensions.Controls.Add(this.comboBox_inputObjects);
            this.tabPage_dimensions.Controls.Add(this.lbl_embedPoints);
            this.tabPage_dimensions.Controls.Add(this.comboBox_embedPoints);
            this.tabPage_dimensions.Controls.Add(this.checkBox_dimensionPart);
            this.tabPage_dimensions.Controls.Add(this.checkBox_linePoints);
            this.tabPage_dimensions.Controls.Add(this.checkBox_linkDimension);
            this.tabPage_dimensions.Controls.Add(this.lbl_minDistance);
            this.tabPage_dimensions.Controls.Add(this.textBox_minDistance);
            this.tabPage_dimensions.Controls.Add(this.lbl_embedFilter);
            this.tabPage_dimensions.Controls.Add(this.textBox_embedFilter);
            this.tabPage_dimensions.Controls.Add(this.lbl_concreteFilter);
            this.tabPage_dimensions.Controls.Add(this.textBox_concreteFilter);
            this.tabPage_dimensions.Controls.Add(this.lbl_dimStandard);
            this.tabPage_dimensions.Controls.Add(this.textBox_dimStandard);
            this.tabPage_dimensions.Controls.Add(this.checkBox_useDefStand);
            this.tabPage_dimensions.Controls.Add(this.lbl_dimUp);
            this.tabPage_dimensions.Controls.Add(this.comboBox_createUpDim);
            this.tabPage_dimensions.Controls.Add(this.textBox_dimUpStand);
            this.tabPage_dimensions.Controls.Add(this.lbl_dimBot);
            this.tabPage_dimensions.Controls.Add(this.comboBox_createBotDim);
            this.tabPage_dimensions.Controls.Add(this.textBox_dimBotStand);
            this.tabPage_dimensions.Controls.Add(this.lbl_dimLeft);
            this.tabPage_dimensions.Controls.Add(this.comboBox_createLeftDim);
            this.tabPage_dimensions.Controls.Add(this.textBox_dimLeftStand);
            this.tabPage_dimensions.Controls.Add(this.lbl_dimRight);
            this.tabPage_dimensions.Controls.Add(this.comboBox_createRightDim);
            this.tabPage_dimensions.Controls.Add(this.textBox_dimRightStand);
            this.tabPage_dimensions.Name = "tabPage_dimensions";
            this.tabPage_dimensions.Text = "Размеры";
            this.tabPage_dimensions.UseVisualStyleBackColor = true;
            // 
            // tabPage_marks
            // 
            this.tabPage_marks.Controls.Add(this.lbl_upMark);
            this.tabPage_marks.Controls.Add(this.comboBox_upMark);
            this.tabPage_marks.Controls.Add(this.lbl_bottomMark);
            this.tabPage_marks.Controls.Add(this.comboBox_bottomMark);
            this.tabPage_marks.Controls.Add(this.lbl_leftMark);
            this.tabPage_marks.Controls.Add(this.comboBox_leftMark);
            this.tabPage_marks.Controls.Add(this.lbl_rightMark);
            this.tabPage_marks.Controls.Add(this.comboBox_rightMark);
            this.tabPage_marks.Controls.Add(this.lbl_tagPosition);
            this.tabPage_marks.Controls.Add(this.comboBox_tagPosition);
            this.tabPage_marks.Controls.Add(this.checkBox_inclPartCount);
            this.tabPage_marks.Controls.Add(this.lbl_markStandard);
            this.tabPage_marks.Controls.Add(this.textBox_markStandard);
            this.tabPage_marks.Controls.Add(this.listBox_attributes);
            this.tabPage_marks.Controls.Add(this.button_addMarkItem);
            this.tabPage_marks.Controls.Add(this.button_removeMarkItem);
            this.tabPage_marks.Controls.Add(this.button_upMarkItem);
            this.tabPage_marks.Controls.Add(this.button_downMarkItem);
            this.tabPage_marks.Controls.Add(this.button_editMarkItem);
            this.tabPage_marks.Controls.Add(this.listBox_markItems);
            this.tabPage_marks.Controls.Add(this.textBox_markItems);
            this.tabPage_marks.Controls.Add(this.lbl_unit);
            this.tabPage_marks.Controls.Add(this.comboBox_unit);
            this.tabPage_marks.Controls.Add(this.lbl_format);
            this.tabPage_marks.Controls.Add(this.comboBox_format);
            this.tabPage_marks.Controls.Add(this.lbl_precision);
            this.tabPage_marks.Controls.Add(this.comboBox_precision);
            this.tabPage_marks.Name = "tabPage_marks";
            this.tabPage_marks.Text = "Марки";
            this.tabPage_marks.UseVisualStyleBackColor = true;
            // 
            // tabControl_settings
            // 
            this.tabControl_settings.Controls.Add(this.tabPage_dimensions);
            this.tabControl_settings.Controls.Add(this.tabPage_marks);
            this.tabControl_settings.Location = new System.Drawing.Point(0, 0);
            this.tabControl_settings.Name = "tabControl_settings";
            this.tabControl_settings.SelectedIndex = 0;
            this.tabControl_settings.Size = new System.Drawing.Size(490, 490);
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this, null);
            this.structuresExtender.SetAttributeTypeName(this, null);
            this.structuresExtender.SetBindPropertyName(this, null);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(490, 528);
            this.Controls.Add(this.tabControl_settings);
            this.Controls.Add(this.button_ok);
            this.Controls.Add(this.button_apply);
            this.Controls.Add(this.button_cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "CSLinkeddimensionsNetm117Form";
            this.Text = "CS_Linked_dimensions_Net_m117";
            this.tabControl_settings.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.TabControl tabControl_settings;
        private System.Windows.Forms.TabPage tabPage_dimensions;
        private System.Windows.Forms.TabPage tabPage_marks;
        private System.Windows.Forms.Label lbl_inputObjects;
        private System.Windows.Forms.ComboBox comboBox_inputObjects;
        private System.Windows.Forms.Label lbl_embedPoints;
        private System.Windows.Forms.ComboBox comboBox_embedPoints;
        private System.Windows.Forms.CheckBox checkBox_dimensionPart;
        private System.Windows.Forms.CheckBox checkBox_linePoints;
        private System.Windows.Forms.CheckBox checkBox_linkDimension;
        private System.Windows.Forms.Label lbl_minDistance;
        private System.Windows.Forms.TextBox textBox_minDistance;
        private System.Windows.Forms.Label lbl_embedFilter;
        private System.Windows.Forms.TextBox textBox_embedFilter;
        private System.Windows.Forms.Label lbl_concreteFilter;
        private System.Windows.Forms.TextBox textBox_concreteFilter;
        private System.Windows.Forms.Label lbl_dimStandard;
        private System.Windows.Forms.TextBox textBox_dimStandard;
        private System.Windows.Forms.CheckBox checkBox_useDefStand;
        private System.Windows.Forms.Label lbl_dimUp;
        private System.Windows.Forms.ComboBox comboBox_createUpDim;
        private System.Windows.Forms.TextBox textBox_dimUpStand;
        private System.Windows.Forms.Label lbl_dimBot;
        private System.Windows.Forms.ComboBox comboBox_createBotDim;
        private System.Windows.Forms.TextBox textBox_dimBotStand;
        private System.Windows.Forms.Label lbl_dimLeft;
        private System.Windows.Forms.ComboBox comboBox_createLeftDim;
        private System.Windows.Forms.TextBox textBox_dimLeftStand;
        private System.Windows.Forms.Label lbl_dimRight;
        private System.Windows.Forms.ComboBox comboBox_createRightDim;
        private System.Windows.Forms.TextBox textBox_dimRightStand;
        private System.Windows.Forms.Label lbl_upMark;
        private System.Windows.Forms.ComboBox comboBox_upMark;
        private System.Windows.Forms.Label lbl_bottomMark;
        private System.Windows.Forms.ComboBox comboBox_bottomMark;
        private System.Windows.Forms.Label lbl_leftMark;
        private System.Windows.Forms.ComboBox comboBox_leftMark;
        private System.Windows.Forms.Label lbl_rightMark;
        private System.Windows.Forms.ComboBox comboBox_rightMark;
        private System.Windows.Forms.Label lbl_tagPosition;
        private System.Windows.Forms.ComboBox comboBox_tagPosition;
        private System.Windows.Forms.CheckBox checkBox_inclPartCount;
        private System.Windows.Forms.Label lbl_markStandard;
        private System.Windows.Forms.TextBox textBox_markStandard;
        private System.Windows.Forms.ListBox listBox_attributes;
        private System.Windows.Forms.Button button_addMarkItem;
        private System.Windows.Forms.Button button_removeMarkItem;
        private System.Windows.Forms.Button button_upMarkItem;
        private System.Windows.Forms.Button button_downMarkItem;
        private System.Windows.Forms.Button button_editMarkItem;
        private System.Windows.Forms.ListBox listBox_markItems;
        private System.Windows.Forms.TextBox textBox_markItems;
        private System.Windows.Forms.Label lbl_unit;
        private System.Windows.Forms.ComboBox comboBox_unit;
        private System.Windows.Forms.Label lbl_format;
        private System.Windows.Forms.ComboBox comboBox_format;
        private System.Windows.Forms.Label lbl_precision;
        private System.Windows.Forms.ComboBox comboBox_precision;
        private System.Windows.Forms.Button button_ok;
        private System.Windows.Forms.Button button_apply;
        private System.Windows.Forms.Button button_cancel;
    }
}
