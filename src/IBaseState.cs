using System;
using System.Collections;

/// <summary>
/// Execute returns an enumerable, so a state can run over several steps. T is the event data for
/// OnBeginExit.
/// </summary>
public interface IBaseState<T> where T : EventArgs
{     
	event EventHandler<T> OnBeginExit;
	//事件
	void BeginEnter();
	//开始状态
	void EndEnter();
	//结束状态
	IEnumerable Execute();
	//执行
	void EndExit();
	//结束状态
}
