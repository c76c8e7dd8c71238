// Stand-in for the NGUI user interface: the widgets' state that the game's scripts set and read,
// with nothing drawn. Written for this console host, not NGUI's code.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public class UIRect : MonoBehaviour {
	public class AnchorPoint {
		public float relative, absolute;
		public void Set(float relative,float absolute){ this.relative=relative; this.absolute=absolute; }
	}
	public float alpha=1;
	public AnchorPoint leftAnchor=new AnchorPoint(), rightAnchor=new AnchorPoint();
}

public class UISprite : UIRect {
	public string spriteName;
}

public class UILabel : UIRect {
	public string text;
}

public class UIPanel : UIRect {
	public void Refresh(){}
}

public class UIButton : MonoBehaviour {
	public bool isEnabled=true;
}

public class UISlider : MonoBehaviour {
	public float value;
}

public static class NGUITools {
	public static void SetActive(GameObject go,bool state){ if(go) go.SetActive(state); }
}

// The known languages are the columns after KEY in the header row of Resources/Localization.csv.
public static class Localization {
	public static string language;
	static string[] known;
	public static string[] knownLanguages {
		get { return known ?? (known=File.ReadLines(Path.Combine(AppContext.BaseDirectory,"Resources","Localization.csv")).First().Trim().Split(',').Skip(1).ToArray()); }
	}
}
