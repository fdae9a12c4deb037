/*
 * Carries the data source name that DataSourceViewModel passes to DataSourceChanged handlers.
 */
namespace Evolution.View.Class
{
    public class EventDataSourceChangedArgs
    {
        public string DataSourceName { get; set; }
    }
}
