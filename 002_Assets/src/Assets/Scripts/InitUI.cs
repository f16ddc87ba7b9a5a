/*
 * Keeps a single "UI" object alive across scenes. Menu scenes destroy it, and other scenes create
 * it from the prefab only if it is missing, marking it to survive scene loads.
 */
using System;
using UnityEngine;

// Script для GUI, чтобы в меню его не обрабатывало
[Serializable]
public class InitUI : MonoBehaviour
{
    public GameObject UI;
    public int screenSize = 640;
    public bool isMenu;
    
	public virtual void Awake()
	{
		var _UI = GameObject.Find("UI");
		
		if(isMenu)
		{
			if(_UI != null)
            	Destroy(_UI);
			
			return;
		}
        
        if(_UI != null)
            return;
        
        _UI = Instantiate(UI) as GameObject;
        _UI.name = "UI";
		DontDestroyOnLoad(_UI);
	}
	
	public virtual void Start()
	{
		Messenger.instance.Listen("level",	this);
	}
}
