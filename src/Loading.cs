/*
 * Loading popup that stays disabled until Load is called. Load shows it, starts an asynchronous
 * level load and enables Update, which then writes the load progress as a truncated whole
 * percentage every frame.
 */
using IceEngine.Core;
using IceEngine.Interfaces;
using UnityEngine;
using Object = UnityEngine.Object;

public class Loading:BasePopupUI{
    private const string MAX_PROGRESS="100%";
    private UILabel num;

    private void Awake(){
        enabled = false;
        addShowList = false;
    }

    public void Load(string level){
        Show();
        IceEngineCore.InitBehaviour(this);
        num = transform.FindChild("Num").GetComponent<UILabel>();
        enabled = true;
        IceEngine.Utils.AsyncUtil.AsyncLoadLevel(level);
    }

    private void Update(){
        num.text = string.Format("{0}%", (int)(IceEngine.Utils.AsyncUtil.async.progress * 100));
    }
}
