/*
 * Carries the DSRC server and web service endpoints, each a URL plus port, which the data provider
 * fills from the database.
 */
using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Interfaces;

namespace Fenmerex.WP.Applications.DSRC651.Libraries.DA.DataModels
{
  public class DsrcRSE651Settings: IDsrcRSE651Settings
  {
    public string DsrcServerUrl { get; set; }

    public int DsrcServerPort { get; set; }

    public string WebServiceUrl { get; set; }

    public int WebServicePort { get; set; }
  }
}
