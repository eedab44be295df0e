namespace Almeto.Framework.WindowsMsgService
{
    /// <summary>
    /// AlmetoReturnCodes class bundles together commonly-used
    /// constants into a single namespace.  It is good practice to get these
    /// values from this class in order to keep all your return codes consistent
    /// across your framework solutions.
    /// </summary>
    /// 
	public class AlmetoReturnCodes
	{
        /// <summary>
        /// SUCCESS return code constant.
        /// </summary>    
        /// 
        public const string Success = "ALMETO_SUCCESS";

        /// <summary>
        /// ALMETO_FAIL return code constant.
        /// </summary>    
        /// 
        public const string Failure = "ALMETO_FAIL";

        /// <summary>
        /// INVALID_PARAM return code constant.
        /// </summary>    
        /// 
        public const string InvalidParam = "INVALID_PARAM";

    }
}
