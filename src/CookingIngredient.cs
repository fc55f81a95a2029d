/*
 * A cooking button whose Handle sets the menu's SubMenuIngredient flag.
 */
using UnityEngine;
using UnityEngine.UI;


public class CookingIngredient : CookingBehaviour {


	public void Handle()
    {        
        Menu.SubMenuIngredient = true;
    }
}
