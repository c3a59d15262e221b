/*
 * Plain holder for what the confirmation popup shows and which action it confirms: title,
 * description, price, currency and ConfirmationType, all set by the constructor.
 */
using jalnemex.strategy.currency;

public class ConfirmationData 
{
	public string Title;
	public string Description;
	public int Price;
	public CurrencyType Type;
	public jalnemex.strategy.scene.userInterface.ConfirmationType ConfirmationType;
	public ConfirmationData(string title, string description,
		int price, CurrencyType type, jalnemex.strategy.scene.userInterface.ConfirmationType confirmationType)
	{
		Title = title;
		Description = description;
		Price = price;
		Type = type;
		ConfirmationType = confirmationType;
	}

    /// <summary>
    /// The text leaves out Description and the currency Type.
    /// </summary>
    public override string ToString()
    {
        return "Title = " + Title + " Price = " + Price + " ConfirmationType = " + ConfirmationType;
    }
}
