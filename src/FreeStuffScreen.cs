/*
 * Shows a free-gift screen: OnFocus looks up the store object for args["ID"], shows args["Text"],
 * and replaces the icon with the gift icon for that product type.
 */
using UnityEngine;
using System.Collections;

public class FreeStuffScreen : ScreenComponent {

	public Transform IconPosition;
	public UILabel Text;

	GameObject Icon;

	public override void OnFocus(IDictionary args)
	{
		if (Icon)
			Destroy(Icon);

		var SO  = Store.GetObject((int)args["ID"]);
		if (Text)
		{
			Text.text=(string)args["Text"];
		} 

		Icon = ButtonCatalog.Get(IconPosition, VisualStuff.GiftIconLookup[(StoreDefinitions.ProductType)SO.GameEnumType]);

		base.OnFocus(args);
	}
}
