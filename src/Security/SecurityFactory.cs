namespace BMS.ServicesWrapper.Security
{
    /// <summary>
    /// Hands out the security wrappers.
    /// </summary>
    public static class SecurityFactory
    {
        private static readonly ISecurityWrapper _instance = new SecurityWrapper(false);
        private static readonly ISecurityWrapper _instanceWindows = new SecurityWrapper(true);

        /// <summary>
        /// The wrapper that uses the plain client.
        /// </summary>
        public static ISecurityWrapper Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The wrapper that uses the Windows-authenticated client.
        /// </summary>
        public static ISecurityWrapper InstanceWindows
        {
            get { return _instanceWindows; }
        }
    }
}
