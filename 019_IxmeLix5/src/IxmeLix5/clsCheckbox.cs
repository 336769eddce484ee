using System.Windows.Forms;

namespace IxmeLix5
{
    public static partial class clsCheckbox
    {
        /// <summary>checkedvalue when the box is ticked, else uncheckedvalue.</summary>
        public static object GetCheckbox(CheckBox box, object checkedvalue, object uncheckedvalue)
        {
            return box.Checked ? checkedvalue : uncheckedvalue;
        }

        /// <summary>Ticks the box for a value other than 0.</summary>
        public static void SetCheckbox(CheckBox box, int value)
        {
            box.Checked = value != 0;
        }
    }
}
