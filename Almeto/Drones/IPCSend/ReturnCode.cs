namespace Almeto.Drones.IPCSend
{
    /// <summary>
    /// Return status of a method
    /// </summary>
    public enum ReturnCode
    {
        /// <summary>
        /// The numeric values are compared as ints by the callers, so SUCCESS must stay 0.
        /// </summary>
        ALMETO_SUCCESS = 0,
        ALMETO_FAILURE = 1
    };
}
