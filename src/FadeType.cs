public enum FadeType
{
	FadeIn,
	FadeOut
}
