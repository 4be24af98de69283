// Stand-in for DevExpress WinForms (DevExpress.Utils): appearance objects, context buttons and
// their click event, shared by the other stand-in controls.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum ContextItemAlignment { TopNear, CenterTop, TopFar, NearCenter, Center, FarCenter, BottomNear, CenterBottom, BottomFar }
    public enum ContextItemVisibility { Auto, Visible, Hidden }

    public class AppearanceObject
    {
        Font font;
        Color foreColor, backColor, borderColor;

        public AppearanceObject()
        {
            Options = new AppearanceOptions(this);
            TextOptions = new TextOptions(this);
        }

        public event EventHandler Changed;
        internal void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

        // Setting a value also switches its Use flag on, which raises Changed.
        public Font Font { get => font; set { font = value; Options.UseFont = value != null; } }
        public Color ForeColor { get => foreColor; set { foreColor = value; Options.UseForeColor = !value.IsEmpty; } }
        public Color BackColor { get => backColor; set { backColor = value; Options.UseBackColor = !value.IsEmpty; } }
        public Color BorderColor { get => borderColor; set { borderColor = value; Options.UseBorderColor = !value.IsEmpty; } }
        public AppearanceOptions Options { get; }
        public TextOptions TextOptions { get; }

        internal void ApplyTo(Control c)
        {
            if (Options.UseFont && font != null) c.Font = font;
            if (Options.UseForeColor) c.ForeColor = foreColor;
            if (Options.UseBackColor) c.BackColor = backColor;
        }
    }

    public class SerializableAppearanceObject : AppearanceObject { }

    public class AppearanceOptions
    {
        readonly AppearanceObject owner;
        bool font, fore, back, border, text;
        internal AppearanceOptions(AppearanceObject owner) { this.owner = owner; }

        void Set(ref bool field, bool value) { field = value; owner.OnChanged(); }
        public bool UseFont { get => font; set => Set(ref font, value); }
        public bool UseForeColor { get => fore; set => Set(ref fore, value); }
        public bool UseBackColor { get => back; set => Set(ref back, value); }
        public bool UseBorderColor { get => border; set => Set(ref border, value); }
        public bool UseTextOptions { get => text; set => Set(ref text, value); }
    }

    public class TextOptions
    {
        readonly AppearanceObject owner;
        HorzAlignment h;
        internal TextOptions(AppearanceObject owner) { this.owner = owner; }
        public HorzAlignment HAlignment { get => h; set { h = value; owner.OnChanged(); } }
    }

    public class KeyShortcut
    {
        public KeyShortcut(Keys key) { Key = key; }
        public Keys Key { get; }
    }

    public class ContextButton
    {
        public string Name { get; set; }
        public Guid Id { get; set; }
        public Image Glyph { get; set; }
        public ContextItemAlignment Alignment { get; set; }
        public ContextItemVisibility Visibility { get; set; }
        public Padding Padding { get; set; }
        internal ContextButton Copy() => (ContextButton)MemberwiseClone();
    }

    public delegate void ContextItemClickEventHandler(object sender, ContextItemClickEventArgs e);

    public class ContextItemClickEventArgs : EventArgs
    {
        public ContextItemClickEventArgs(ContextButton item, object dataItem) { Item = item; DataItem = dataItem; }
        public ContextButton Item { get; }
        public object DataItem { get; }
    }

    // A list that tells its owner when it changes (items, radio items and grid columns use it).
    public class ChangeCollection<T> : Collection<T>
    {
        internal Action Changed;
        public void AddRange(T[] items) { foreach (var item in items) Add(item); }
        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); Changed?.Invoke(); }
        protected override void SetItem(int index, T item) { base.SetItem(index, item); Changed?.Invoke(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Changed?.Invoke(); }
        protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(); }
    }
}
