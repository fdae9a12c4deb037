/*
 * Builds connection strings for the evolution model by inserting a database file path into
 * ConnectionStringTemplate.
 */
namespace EvolutionData.ModelClass
{
    public static class ModelConfig
    {
        /// <summary>
        /// The {0} slot receives the database file path, e.g.
        /// "|DataDirectory|/Resource/DB/evolution.db".
        /// </summary>
        public static string ConnectionStringTemplate = "metadata=res://*/ModelClass.Model.EvolutionEF.csdl|res://*/ModelClass.Model.EvolutionEF.ssdl|res://*/ModelClass.Model.EvolutionEF.msl;provider=System.Data.SQLite;provider connection string='data source={0}'";
        public static string DefaultDirectory = @"|DataDirectory|/Resource/DB/";
        public static string RepositoryDirectory = @"|DataDirectory|/Resource/DB/Repository/";
        public static string TemplateDirectory = @"|DataDirectory|/Resource/DB/Template/";

        public static string DefaultDBName = "evolution.db";

        public static string GetConnectionString(string file)
        {
            string defaultDir = ModelConfig.DefaultDirectory;

            // An empty argument selects DefaultDBName. Any other name is appended to
            // DefaultDirectory unchanged, so "site.db" becomes
            // "|DataDirectory|/Resource/DB/site.db" and must carry its own extension.
            if (file == string.Empty)
            {
                file = defaultDir + ModelConfig.DefaultDBName;
            }
            else
            {
                file = defaultDir + file;
            }

            return string.Format(ModelConfig.ConnectionStringTemplate, file);
        }

      

    }
}
