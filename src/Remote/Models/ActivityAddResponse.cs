/*
 * Carries the id of a newly added activity from the JSON response.
 */
namespace com.garreza.aiutino.apiclient.Remote.Models
{
	public class ActivityAddResponse : IActivity.IActivityAddResponse
	{
		public string ActivityId { get; set; }
    }
}
