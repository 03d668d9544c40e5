/*
 * Declares the contract for an object marker on a map: three separate numbers (list, object and
 * map), a map position, label text and visibility, scale and maximum scale, selection, visibility,
 * editability, and alarm and connection states with an optional update flag.
 */
using TypesAndInterfaces;

namespace MapaObj
{
	/// <summary>
	/// Метка объекта на карте
	/// </summary>
	public interface IMapaObject
	{
		int GetObjListNum();
		void SetObjListNum(int nenum);
		System.Windows.Point LocationObj { get; }
		void SetMetkaVisibility(bool NewState);
		void GenerateChangeStateEvent();
		bool GetMetkaVisibility();
		void SetMetka(string NewMetka);
		string GetMetka();
		void SetMaxScale(double NewMaxScale);
		bool GetIsSelected();
		void SetSelected(bool IsSel);
		MapaObjectStates GetAlamState();
		MapaObjectConnectionStates GetConnectionState();
		int GetObjNum();
		System.Windows.Point GetMapLocation();
		bool GetIsVisible();
		void SetObjNum(int NewNum);
		void SetObjMapNum(int newNum);
		int GetObjMapNum();
		void SetMapLocation(double x, double y);
		void SetIsVisible(bool nVis);
		void SetIsEditable(bool IsEditable);
		void SetAlarmState(MapaObjectStates NewState, bool update = true);
		void SetConnectionStates(MapaObjectConnectionStates NewState, bool update = true);
		void SetScale(double NewScale);
	}
}
