using BasicComponents.BasicDeviceModel.Presentation;

using System;
using System.Windows.Forms;

namespace DradeNia.DDInterpreter.StandardUserInterfaces {
    /// <summary>
    /// Manages what image shall be displayed for an ItemState.
    /// Depends on right order of icons in ImageList and right assignments of images for item states.
    /// </summary>
    internal class ItemStateImageList {
        private readonly ImageList _largeImageList;
        private readonly ImageList _smallImageList;
        
        /// <summary>
		/// Initializes a new instance of the <see cref="ItemStateImageList"/> class.
		/// </summary>
		/// <param name="smallImageList">The small image list.</param>
		/// <param name="largeImageList">The large image list.</param>
        internal ItemStateImageList(ImageList smallImageList, ImageList largeImageList) {
            this._smallImageList = smallImageList;
            this._largeImageList = largeImageList;
        }


		/// <summary>
		/// Gets the image index.
		/// </summary>
		/// <param name="state">The state.</param>
		/// <returns></returns>
        internal Int32 GetImageIndex(ItemState state) {
            // -1 is returned for states with no icon.
            Int32 imageIndex = -1;
            string imageKey = GetImageKey(state);
            if (imageKey != null) {
                // The returned index is used for either list, so both lists must hold each key at
                // the same position. A key found in neither gives -1 in both and does not throw.
                if (this._smallImageList.Images.IndexOfKey(imageKey) != this._largeImageList.Images.IndexOfKey(imageKey))
				{
                    throw new InvalidOperationException("Images have different indexes in small and large image list!");
                }
                imageIndex = this._smallImageList.Images.IndexOfKey(imageKey);
            }
            return imageIndex;
        }

		/// <summary>
		/// Gets the image key.
		/// </summary>
		/// <param name="state">The state.</param>
		/// <returns></returns>
        internal string GetImageKey(ItemState state) {
            string imageKey = null;
            // Only these four states have an icon. Any other value yields null, and GetImageIndex
            // then returns -1.
            switch(state) {                
				case( ItemState.ChangedATV):
							imageKey = @"Page_ItemState_ActiveChanged.ico";
                            break;
                case(ItemState.ATVETypeAndDTypeDifferent):
							imageKey = @"Page_ItemState_ActiveInvalid.ico";
                            break;
                case(ItemState.VarIndexNotAssigned):
							imageKey = @"Page_ItemState_ActiveDynamic.ico";
                            break;
                case(ItemState.DifferentToDevice):
							imageKey = @"Page_ItemState_ActiveDifferentFromDevice.ico";
                            break;
            }
            return imageKey;
        }

		/// <summary>
		/// Gets the underlying small image list.
		/// </summary>
		/// <value>The underlying small image list.</value>
        internal ImageList UnderlyingSmallImageList { get { return this._smallImageList; } }
    }
}
