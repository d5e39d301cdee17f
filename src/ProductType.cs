/// <summary>
/// What a store product gives: coins, or the end of ads.
/// </summary>
public enum ProductType
{
	COIN,
	RELEASE_AD,
}
