namespace Almeto.Drones.ComxInterface
{
    /// <summary>
    /// Sent to callers as the name string from ToString, not as the number.
    /// </summary>
    public enum ReturnCode
    {
        ALMETO_SUCCESS = 0,           // Successful Execution
        ALMETO_FAIL                   // Failed Execution
    }
}
