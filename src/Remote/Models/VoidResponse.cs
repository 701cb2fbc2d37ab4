/*
 * Empty target type for typed calls whose response content is ignored.
 */
namespace com.garreza.aiutino.apiclient.Remote.Models
{
    class VoidResponse
    {

    }
}
