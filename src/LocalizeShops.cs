/*
 * Declares only fields shared by shop localization subclasses: descriptions, a contents string and
 * a title label.
 */
using UnityEngine;

public class LocalizeShops : MonoBehaviour 
{
	protected string[] descriptions;
    private string contents;

    protected UILabel title;
}
