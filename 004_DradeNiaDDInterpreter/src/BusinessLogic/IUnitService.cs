namespace DradeNia.DDInterpreter.BusinessLogic
{
    /// <summary>
    /// Looks up unit text by a unit reference. Both methods take the same reference, one giving the
    /// unit and one its description. Neither has COM attributes.
    /// </summary>
    public interface IUnitService
    {
        /// <summary>
        /// Gets a unit
        /// </summary>
        /// <param name="unitReference"></param>
        /// <returns>Unit</returns>
        string GetUnit(string unitReference);

        /// <summary>
        /// Gets a unit description
        /// </summary>
        /// <param name="unitReference"></param>
        /// <returns>Unit description</returns>
        string GetDescription(string unitReference);
    }
}
