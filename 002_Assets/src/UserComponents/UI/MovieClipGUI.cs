/*
 * Base for page elements wrapping a movie clip: holds its name, clip and owning page, a free
 * userData slot and a _react flag subclasses use for listener state; isOnScene is true while the
 * clip has a stage.
 */
using UnityEngine;
using pumpkin.display;

[System.Serializable]
public class MovieClipGUI : System.IDisposable
{
    protected string _name;
    protected MovieClip _mc;
    protected PageGUI _page;
    
    protected bool _react = false;
    
    public object userData;
    
    public virtual string name
    {
        get
        {
            return _name;
        }
    }
    public virtual MovieClip mc
    {
        get
        {
            return _mc;
        }
    }
	
	public virtual bool isOnScene
	{
		get
		{
			return _mc.stage != null;
		}
	}
    virtual public void Dispose()
    {
        
    }
}
