namespace Coffee.UIExtensions
{
	/// <summary>
	/// Effect mode.
	/// </summary>
	public enum EffectMode
	{
		/// <summary>
		/// None is 0 in EffectMode, BlurMode and ShadowStyle; ColorMode defaults to Multiply and
		/// EffectArea to RectTransform.
		/// </summary>
		None, Grayscale, Sepia, Nega, Pixel
	}

	/// <summary>
	/// Color mode.
	/// </summary>
	public enum ColorMode
	{
		Multiply, Fill, Add, Subtract
	}
	/// <summary>
	/// Blur mode.
	/// </summary>
	public enum BlurMode
	{
		None, FastBlur, MediumBlur, DetailBlur
	}

	public enum EffectArea
	{
		RectTransform,
		Fit,
		Character
	}

	public enum ShadowStyle
	{
		None,
		Shadow,
		Outline,
		Outline8,
		Shadow3
	}
}
