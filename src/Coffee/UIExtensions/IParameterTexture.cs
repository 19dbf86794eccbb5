namespace Coffee.UIExtensions
{
	/// <summary>
	/// Parameter texture interface.
	/// </summary>
	public interface IParameterTexture
	{
		/// <summary>
		/// Parameter index.
		/// </summary>
		int parameterIndex { set; get; }

		/// <summary>
		/// Gets the parameter texture.
		/// </summary>
		/// <value>The parameter texture.</value>
		ParameterTexture ptex { get; }
	}
}
