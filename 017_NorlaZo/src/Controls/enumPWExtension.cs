/*
 * Defines a six-member enumeration whose members take implicit values 0 to 5 in declaration order,
 * so reordering them changes their numbers.
 */
namespace NorlaZo.Controls
{
    using System.Windows.Forms;

    public enum enumPWExtension
    {
        PW4,
        TPW,
        PW5,
        TP5,
        PW6,
        TP6,
    }
}
