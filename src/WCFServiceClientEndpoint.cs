/*
 * Declares an internal class that has no members.
 */
using System.ServiceModel;

namespace torsalin
{
    class WCFServiceClientEndpoint
    {
    }

}
