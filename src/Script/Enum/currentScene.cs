using UnityEngine;

public enum currentScene {
    main, quit, set, help, levelChoose,selectCountry,selectOpponent, 
	/*main - 标题页
	quit - 退出确认
	set - 设置
	hel - 帮助页
	lel - 关卡选择
	sel - 国家选择
	seo - 对战选择*/
}
