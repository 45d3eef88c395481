namespace cs_net_lib
{
    /// <summary>
    /// The maker's licence check. No licence server or key is part of this repository, so it
    /// always refuses: ObtainPermission is false whatever is set.
    /// </summary>
    public class Security
    {
        private static readonly Security instance = new Security();

        private Security() { }

        public static Security GetInstance() => instance;

        public string SecretProgramNameString { get; set; }
        public string SecretVersionNumberString { get; set; }

        public bool ObtainPermission(bool showMessage) => false;
    }
}
