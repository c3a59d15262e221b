/*
 * Fixed icon data for one currency: its type, plus the sprite paths for the normal and grayscale
 * versions that CurrencySetModel.GetIcon passes to the atlas.
 */
namespace jalnemex.strategy.currency
{
    public class CurrencyIconImmutable
    {
        public CurrencyIconImmutable(CurrencyType currencyType, string path, string pathGrayscale)
        {
            CurrencyType = currencyType;
            Path = path;
            PathGrayscale = pathGrayscale;
        }
        
        public CurrencyType CurrencyType { get; private set; }
        
        public string Path { get; private set; }
        
        public string PathGrayscale { get; private set; }
    }
}
