using UnityEngine;
//自定义委托
public delegate void EventDispatcherDelegate(object evtData);
/// <summary>
/// 事件分发接口
/// </summary>
public interface IEventDispatcher {
	/// <summary>
	/// 添加监听
	/// </summary>
	/// <param name="evtName">事件名.</param>
	/// <param name="callback">收到该事件之后的回调.</param>
	void AddListener(string evtName, EventDispatcherDelegate callback);
	/// <summary>
	/// 移除监听
	/// </summary>
	/// <param name="evtName">事件名.</param>
	/// <param name="callback">监听失效时的回调.</param>
	void RemoveListener(string evtName, EventDispatcherDelegate callback);
    
	/// <summary>
	/// 分发一个事件
	/// </summary>
	/// <param name="evtName">事件名.</param>
	/// <param name="evt">事件结构</param>
	void Dispatch(string evtName, object evt);
}
