// Stand-in for DevComponents DotNetBar, which is commercial and served by no registry:
// only the property-grid interface, combo box and style types that the editors use.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>
    /// An editor that a property grid shows for one property value
    /// </summary>
    public interface IPropertyValueEditor
    {
        object EditValue { get; set; }

        event EventHandler EditValueChanged;

        Font EditorFont { get; set; }

        void FocusEditor();

        bool IsEditorFocused { get; }
    }

    public enum eCornerType
    {
        Square,
    }

    public enum eShortcut
    {
        F2,
    }

    public class ElementStyle
    {
        public string Class { get; set; }

        public eCornerType CornerType { get; set; }
    }

    public class InputButtonSettings
    {
        public eShortcut Shortcut { get; set; }
    }
}

namespace DevComponents.DotNetBar.Controls
{
    /// <summary>
    /// A combo box that draws its own items when it is owner drawn
    /// </summary>
    public class ComboBoxEx : ComboBox
    {
        public bool AutoItemHeight { get; set; }

        public bool PreservePopupSize { get; set; }

        public bool EnablePopupResize { get; set; }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0)
            {
                TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), e.Font, e.Bounds, e.ForeColor, TextFormatFlags.Left);
            }
            base.OnDrawItem(e);
        }
    }
}
