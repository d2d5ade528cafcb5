/// <summary>
/// Three bag kinds, HeroBag, GreenBag and SalesBag, numbered from 0.
/// </summary>
public enum BagsType
{
    HeroBag,
    GreenBag,
    SalesBag,
}
