namespace BrivaTra {
    /// <summary>
    /// Version strings that can be passed as the version argument of PellerenService.
    /// </summary>
    public class ProductionVersions {
        public static string v2011_203 = "2011.203";
        public static string v2011_322 = "2011.322";
    }
}
