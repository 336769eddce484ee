using PWID.Interfaces;

namespace IxmeLix.Catalogue.Classes
{
    /// <summary>A catalogue node as a row of the device list, with its check mark (catalogue administration).</summary>
    public partial class clsCatalogueItem
    {
        public clsCatalogueItem(IQuaneVelCatalogueNode node)
        {
            Node = node;
        }

        public IQuaneVelCatalogueNode Node { get; private set; }

        public bool Checked { get; set; }
    }
}
