// Stand-in for DevExpress WinForms editors (DevExpress.XtraEditors, .Controls, .Repository):
// thin subclasses of the standard WinForms controls with the members this project calls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// Editors built on the standard WinForms controls. Each editor's Properties object raises its
    /// Changed action, set by the owner's constructor, and the owner then re-applies the settings
    /// to itself. The editors that hold an EditValue keep it in a field and mirror it into the
    /// control's text or selection. A syncing flag stops that mirroring from raising the change a
    /// second time.
    /// </summary>
    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }
    public enum ImageLocation { Default, MiddleCenter, MiddleLeft, MiddleRight }
    public enum TileItemContentAlignment { Default, TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight }

    public class XtraForm : Form { }

    public class XtraUserControl : UserControl { }

    /// <summary>
    /// Forwards to the standard MessageBox, so the box is not drawn in a DevExpress skin as
    /// XtraMessageBox draws it.
    /// </summary>
    public static class XtraMessageBox
    {
        public static DialogResult Show(string text) => MessageBox.Show(text);
        public static DialogResult Show(string text, string caption) => MessageBox.Show(text, caption);
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(text, caption, buttons, icon);
    }

    public class SimpleButton : Button
    {
        public SimpleButton() { Appearance.Changed += (s, e) => Appearance.ApplyTo(this); }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public class LabelControl : Label
    {
        LabelAutoSizeMode autoSizeMode;

        public LabelControl()
        {
            AutoSize = true;
            Appearance.Changed += (s, e) =>
            {
                Appearance.ApplyTo(this);
                var h = Appearance.TextOptions.HAlignment;
                TextAlign = h == HorzAlignment.Near ? ContentAlignment.MiddleLeft
                    : h == HorzAlignment.Center ? ContentAlignment.MiddleCenter
                    : h == HorzAlignment.Far ? ContentAlignment.MiddleRight : ContentAlignment.TopLeft;
            };
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        /// <summary>
        /// Vertical only turns AutoSize on, so the label grows sideways like Horizontal. In
        /// DevExpress, Vertical keeps the width and wraps the text downward.
        /// </summary>
        public LabelAutoSizeMode AutoSizeMode { get => autoSizeMode; set { autoSizeMode = value; AutoSize = value != LabelAutoSizeMode.None; } }
    }

    public class HyperlinkLabelControl : LabelControl
    {
        /// <summary>
        /// Stored but never drawn in this stub.
        /// </summary>
        public Color LineColor { get; set; }
    }

    public class TextEdit : TextBox
    {
        object editValue;
        bool syncing;

        public TextEdit() { Properties.Changed = () => Properties.ApplyTo(this); }

        public RepositoryItemTextEdit Properties { get; } = new RepositoryItemTextEdit();
        public event EventHandler EditValueChanged;

        public object EditValue
        {
            get => editValue;
            set
            {
                if (Equals(editValue, value)) return;
                editValue = value;
                syncing = true;
                Text = Convert.ToString(value);
                syncing = false;
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (!syncing) EditValue = Text;
        }
    }

    public class PictureEdit : PictureBox
    {
        System.Windows.Forms.ToolTip tip;

        public PictureEdit() { Properties.Changed = Apply; Apply(); }

        public RepositoryItemPictureEdit Properties { get; } = new RepositoryItemPictureEdit();
        public object EditValue { get => Image; set => Image = value as Image; }
        public string ToolTip { get => tip?.GetToolTip(this); set => (tip = tip ?? new System.Windows.Forms.ToolTip()).SetToolTip(this, value); }

        void Apply()
        {
            var m = Properties.SizeMode;
            SizeMode = m == PictureSizeMode.Clip ? PictureBoxSizeMode.Normal
                : m == PictureSizeMode.Zoom || m == PictureSizeMode.Squeeze ? PictureBoxSizeMode.Zoom : PictureBoxSizeMode.StretchImage;
            BorderStyle = Properties.BorderStyle == BorderStyles.NoBorder ? BorderStyle.None : BorderStyle.FixedSingle;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Image == null && !string.IsNullOrEmpty(Properties.NullText))
                TextRenderer.DrawText(e.Graphics, Properties.NullText, Font, ClientRectangle, ForeColor);
        }
    }

    // Draws the bar itself, with the text from CustomDisplayText when ShowTitle is on.
    public class ProgressBarControl : Control
    {
        int position;

        public ProgressBarControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            Properties.Changed = () => Position = position;
        }

        public RepositoryItemProgressBar Properties { get; } = new RepositoryItemProgressBar();
        public event CustomDisplayTextEventHandler CustomDisplayText;

        public int Position
        {
            get => position;
            set { position = Math.Max(Properties.Minimum, Math.Min(Properties.Maximum, value)); Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            var r = ClientRectangle;
            int range = Properties.Maximum - Properties.Minimum;
            float part = range > 0 ? (float)(position - Properties.Minimum) / range : 0;
            g.FillRectangle(Brushes.White, r);
            g.FillRectangle(Brushes.LightSkyBlue, 1, 1, (int)((r.Width - 2) * part), r.Height - 2);
            ControlPaint.DrawBorder(g, r, Color.DarkGray, ButtonBorderStyle.Solid);
            if (!Properties.ShowTitle) return;
            var args = new CustomDisplayTextEventArgs(position, Properties.PercentView ? (int)Math.Round(part * 100) + "%" : position.ToString());
            CustomDisplayText?.Invoke(this, args);
            TextRenderer.DrawText(g, args.DisplayText, Font, r, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }

    public class GroupControl : GroupBox, ISupportInitialize
    {
        bool showCaption = true;

        public GroupControl()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            AppearanceCaption.Changed += (s, e) => { Invalidate(); PerformLayout(); };
        }

        public AppearanceObject AppearanceCaption { get; } = new AppearanceObject();
        public bool ShowCaption { get => showCaption; set { showCaption = value; Invalidate(); PerformLayout(); } }

        int CaptionHeight => showCaption ? CaptionFont.Height + 8 : 0;
        Font CaptionFont => AppearanceCaption.Options.UseFont && AppearanceCaption.Font != null ? AppearanceCaption.Font : Font;

        public override Rectangle DisplayRectangle => new Rectangle(2, CaptionHeight + 2, Math.Max(0, Width - 4), Math.Max(0, Height - CaptionHeight - 4));

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            g.Clear(BackColor);
            if (showCaption)
            {
                g.FillRectangle(SystemBrushes.ControlLight, 0, 0, Width, CaptionHeight);
                TextRenderer.DrawText(g, Text, CaptionFont, new Rectangle(6, 0, Width - 12, CaptionHeight), ForeColor, TextFormatFlags.VerticalCenter);
            }
            ControlPaint.DrawBorder(g, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class SplitContainerControl : SplitContainer, ISupportInitialize
    {
        public int SplitterPosition { get => SplitterDistance; set => SplitterDistance = value; }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    // One radio button an item, side by side; a disabled item's button can't be chosen.
    public class RadioGroup : Panel
    {
        object editValue;
        bool syncing;

        public RadioGroup()
        {
            Properties.Changed = () => Properties.Appearance.ApplyTo(this);
            Properties.Items.Changed = Rebuild;
        }

        public RepositoryItemRadioGroup Properties { get; } = new RepositoryItemRadioGroup();
        public event EventHandler EditValueChanged;

        public object EditValue
        {
            get => editValue;
            set
            {
                if (Equals(editValue, value)) return;
                editValue = value;
                Sync();
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        void Rebuild()
        {
            foreach (var c in Controls.Cast<Control>().ToList()) c.Dispose();
            foreach (var item in Properties.Items)
            {
                var rb = new RadioButton { Text = item.Description, Tag = item };
                rb.CheckedChanged += (s, e) => { if (rb.Checked && !syncing) EditValue = item.Value; };
                item.Changed = Sync;
                Controls.Add(rb);
            }
            Sync();
            PerformLayout();
        }

        void Sync()
        {
            syncing = true;
            foreach (RadioButton rb in Controls)
            {
                var item = (RadioGroupItem)rb.Tag;
                rb.Enabled = item.Enabled;
                rb.Checked = Equals(item.Value, editValue);
            }
            syncing = false;
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int n = Controls.Count, w = n == 0 ? 0 : ClientSize.Width / n;
            for (int i = 0; i < n; i++) Controls[i].Bounds = new Rectangle(i * w + 4, 0, w - 4, ClientSize.Height);
        }
    }

    // A drop-down list of ImageComboBoxItem; EditValue is the chosen item's Value.
    public class ImageComboBoxEdit : ComboBox
    {
        object editValue;
        bool syncing;

        public ImageComboBoxEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            Properties.Changed = () => Properties.Appearance.ApplyTo(this);
            Properties.Items.Changed = () =>
            {
                syncing = true;
                Items.Clear();
                Items.AddRange(Properties.Items.ToArray<object>());
                syncing = false;
                SelectValue();
            };
        }

        public RepositoryItemImageComboBox Properties { get; } = new RepositoryItemImageComboBox();
        public event EventHandler EditValueChanged;

        public object EditValue
        {
            get => editValue;
            set
            {
                if (Equals(editValue, value)) return;
                editValue = value;
                SelectValue();
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        void SelectValue()
        {
            syncing = true;
            SelectedItem = Properties.Items.FirstOrDefault(i => Equals(i.Value, editValue));
            syncing = false;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (!syncing && SelectedItem is ImageComboBoxItem item) EditValue = item.Value;
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Ellipsis, Combo, Glyph }
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
    public enum BorderStyles { Default, NoBorder, Simple }
    public enum CameraMenuItemVisibility { Auto, Always, Never }
    public enum PictureSizeMode { Clip, Stretch, Zoom, Squeeze, StretchHorizontal, StretchVertical }

    public delegate void CustomDisplayTextEventHandler(object sender, CustomDisplayTextEventArgs e);

    public class CustomDisplayTextEventArgs : EventArgs
    {
        public CustomDisplayTextEventArgs(object value, string displayText) { Value = value; DisplayText = displayText; }
        public object Value { get; }
        public string DisplayText { get; set; }
    }

    public class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Ellipsis) { }
        public EditorButton(ButtonPredefines kind) { Kind = kind; }

        /// <summary>
        /// Only the kind, caption and image are kept. Width, enabled, visible, tooltip and the
        /// other arguments are dropped, although DevExpress keeps each of them on the button.
        /// </summary>
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft,
            ImageLocation imageLocation, Image image, KeyShortcut shortcut, AppearanceObject appearance,
            string toolTip, object tag, object superTip, bool enableImageTransparency) : this(kind)
        {
            Caption = caption;
            Image = image;
        }

        public ButtonPredefines Kind { get; set; }
        public string Caption { get; set; }
        public Image Image { get; set; }
    }

    public class RadioGroupItem
    {
        bool enabled = true;
        internal Action Changed;

        public RadioGroupItem() { }
        public RadioGroupItem(object value, string description) { Value = value; Description = description; }

        public object Value { get; set; }
        public string Description { get; set; }
        public bool Enabled { get => enabled; set { enabled = value; Changed?.Invoke(); } }
    }

    public class ImageComboBoxItem
    {
        public ImageComboBoxItem(string description, object value, int imageIndex) { Description = description; Value = value; ImageIndex = imageIndex; }
        public string Description { get; set; }
        public object Value { get; set; }
        public int ImageIndex { get; set; }
        public override string ToString() => Description;
    }

    public class ImageComboBoxItemCollection : ChangeCollection<ImageComboBoxItem>
    {
        public void Add(string description, object value, int imageIndex) => Add(new ImageComboBoxItem(description, value, imageIndex));
    }
}

namespace DevExpress.XtraEditors.Repository
{
    // The Properties object of an editor; its owner re-applies it through Changed.
    public class RepositoryItem : ISupportInitialize
    {
        internal Action Changed;

        public RepositoryItem() { Appearance.Changed += (s, e) => Changed?.Invoke(); }

        public string Name { get; set; }
        public bool AutoHeight { get; set; } = true;
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        protected void Set<T>(ref T field, T value) { field = value; Changed?.Invoke(); }
        public void BeginInit() { }
        public void EndInit() => Changed?.Invoke();
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        char passwordChar;
        bool useSystemPasswordChar, readOnly;
        int maxLength;

        public char PasswordChar { get => passwordChar; set => Set(ref passwordChar, value); }
        public bool UseSystemPasswordChar { get => useSystemPasswordChar; set => Set(ref useSystemPasswordChar, value); }
        public bool ReadOnly { get => readOnly; set => Set(ref readOnly, value); }
        public int MaxLength { get => maxLength; set => Set(ref maxLength, value); }
        /// <summary>
        /// Stored but never shown, whereas DevExpress draws this prompt in an empty editor.
        /// </summary>
        public string NullValuePrompt { get; set; }

        internal void ApplyTo(TextBox box)
        {
            Appearance.ApplyTo(box);
            box.PasswordChar = passwordChar;
            box.UseSystemPasswordChar = useSystemPasswordChar;
            box.ReadOnly = readOnly;
            // A MaxLength of 0 becomes the TextBox default of 32767 characters here. DevExpress
            // treats 0 as no limit.
            box.MaxLength = maxLength > 0 ? maxLength : 32767;
        }
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public System.Collections.Generic.List<EditorButton> Buttons { get; } = new System.Collections.Generic.List<EditorButton>();
        public TextEditStyles TextEditStyle { get; set; }
    }

    public class RepositoryItemImageComboBox : RepositoryItemButtonEdit
    {
        public ImageComboBoxItemCollection Items { get; } = new ImageComboBoxItemCollection();
    }

    public class RepositoryItemRadioGroup : RepositoryItem
    {
        public ChangeCollection<RadioGroupItem> Items { get; } = new ChangeCollection<RadioGroupItem>();
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        PictureSizeMode sizeMode;
        BorderStyles borderStyle;
        string nullText;

        public PictureSizeMode SizeMode { get => sizeMode; set => Set(ref sizeMode, value); }
        public BorderStyles BorderStyle { get => borderStyle; set => Set(ref borderStyle, value); }
        public string NullText { get => nullText; set => Set(ref nullText, value); }
        /// <summary>
        /// Neither this nor ZoomAccelerationFactor has any effect on the PictureEdit in this stub.
        /// </summary>
        public CameraMenuItemVisibility ShowCameraMenuItem { get; set; }
        public double ZoomAccelerationFactor { get; set; }
    }

    public class RepositoryItemProgressBar : RepositoryItem
    {
        int minimum, maximum = 100;
        bool percentView = true, showTitle;

        public int Minimum { get => minimum; set => Set(ref minimum, value); }
        public int Maximum { get => maximum; set => Set(ref maximum, value); }
        public bool PercentView { get => percentView; set => Set(ref percentView, value); }
        public bool ShowTitle { get => showTitle; set => Set(ref showTitle, value); }
    }
}
