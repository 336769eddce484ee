/*
 * Holds the four root menus (diagnosis, identification, observation, parameter) of a device's menu
 * structure, stored as concrete Menu objects.
 */
namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
    // Implementation of IMenuSet.
    public class MenuSet : IMenuSet
    {
        private Menu _diagnosisMenuRoot;
        private Menu _identificationMenuRoot;
        private Menu _observationMenuRoot;
        private Menu _parameterMenuRoot;

        public IMenu DiagnosisMenu
        {
            get { return _diagnosisMenuRoot; }
            // The cast allows only Menu instances or null; assigning any other IMenu
            // implementation throws InvalidCastException, as in the three setters below.
            set { _diagnosisMenuRoot = (Menu) value; }
        }

        public IMenu IdentificationMenu
        {
            get { return _identificationMenuRoot; }
            set { _identificationMenuRoot = (Menu) value; }
        }

        public IMenu ObservationMenu
        {
            get { return _observationMenuRoot; }
            set { _observationMenuRoot = (Menu) value; }
        }

        public IMenu ParameterMenu
        {
            get { return _parameterMenuRoot; }
            set { _parameterMenuRoot = (Menu) value; }
        }
    }
}
