/*
 * Declares an empty internal class with only a parameterless constructor.
 */
namespace BRATALOR.CMS.Model
{
    internal class FieldDefinitionModel
    {
        public FieldDefinitionModel()
        {
        }
    }
}
