namespace TaltaBex.Utils
{
	public class TokenInfoType
	{
		/// <summary>
		/// Name of the Property
		/// </summary>
		public string PropertyName { get; set; }

		/// <summary>
		/// Actual value of the Property
		/// </summary>
		public string PropertyValue { get; set; }

		/// <summary>
		/// Name of the Policy responsible for this Property
		/// </summary>
		public string PolicyName { get; set; }

		/// <summary>
		/// PolicyName defaults to an empty string when no policy is given.
		/// </summary>
		public TokenInfoType(string propertyName, string propertyValue, string policyName = "")
		{
			this.PropertyName = propertyName;
			this.PropertyValue = propertyValue;
			this.PolicyName = policyName;
		}
	}
}
