namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.SystemManager
{
    /// <summary>
    /// The type that ServiceCategory's NORVOLOREnum attribute names for the descriptions of its
    /// members; this library holds none.
    /// </summary>
    internal static class ServiceCategoryDescriptions
    {
    }
}
