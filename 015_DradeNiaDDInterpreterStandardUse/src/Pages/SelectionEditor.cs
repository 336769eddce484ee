/*
 * Editor that accepts typed text only when it matches one of its items, and then selects that
 * item.
 */
using System;


using BasicComponents.BasicDeviceModel.Presentation;

namespace DradeNia.DDInterpreter.StandardUserInterfaces.Pages
{
    internal class SelectionEditor : SelectionOrTextEditor, IPresenterAccessor
    {
        // interface IPresenterAccessor
        EditorType IPresenterAccessor.EditorType
        {
            get
            {
                return EditorType.Selection;
            }
        }

        internal SelectionEditor(string id) : base(id)
        {
        }

        /// <summary>
        /// Each non-null item's ToString is compared exactly and case-sensitively, and the first
        /// match wins. With no match, the base handler is skipped, so the typed text is dropped and
        /// the display reverts to the engineering value.
        /// </summary>
        internal override void HandleOnTextChanged(string newText)
        {
            object foundItem = null;
            foreach (object item in Items)
            {
                if (item != null && item.ToString().Equals(newText))
                {
                    foundItem = item;
                    break;
                }
            }

            if (foundItem != null)
            {
                base.HandleOnTextChanged(newText);
                int index = this.Items.IndexOf(foundItem);
                this.SelectedItem = this.Items[index];
            }
            else
            {
                this.RefreshContent(Display.EngineeringValue);
            }
        }
    }
}
