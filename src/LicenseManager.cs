namespace ManagedINI
{
    /// <summary>
    /// <para>LicenseManager is reserved for license validation.</para>
    /// </summary>
    public class LicenseManager
    {
        /// <summary>
        /// Create new License Manager Class.
        /// </summary>
        public LicenseManager()
        {

        }
    }
}
