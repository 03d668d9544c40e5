/*
 * A WPF marker that shows one object on a map, implementing IMapaObject through paired getters and
 * setters over private fields. Each setter stores its value and then repaints the related XAML
 * element: the sensor and connection ellipses are filled by state, the address text shows the map
 * number, and the label grid shows the caption. Location is kept in unscaled map units, and
 * SetScale and SetMapLocation both turn it into the control's top-left margin using the current
 * map scale. ChangeState is raised by the two state setters when a state first becomes Error, and
 * by GenerateChangeStateEvent on demand.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using TypesAndInterfaces;

namespace MapaObj
{
	public partial class MapObj : IMapaObject
	{
		/// <summary>
		/// Lower bound on the marker's drawn size factor; map scales below it still shrink
		/// positions but not the marker itself.
		/// </summary>
		double prMaxScale = 0.5; //Начальное значение
		string prMetka = "";
		public event EventHandler ChangeState;
		DateTime? lastUpdateTime = null;
		/// <summary>
		/// The last map scale passed to SetScale, which SetMapLocation multiplies into the stored
		/// location.
		/// </summary>
		public double prScale = 1;

		MapaObjectStates prAlarmState;
		MapaObjectConnectionStates prConnectionState;
		int prNum;
		Point prLocation;
		bool prVisible;
		bool prEditable;
		bool prIsSel;
		/// <summary>
		/// When false, the label is hidden by default and appears only on hover or while the marker
		/// is selected.
		/// </summary>
		bool prMetkaVis;
		EventArgs e;
		int prListNum;
		int prObjMapNum;

		public MapObj()
		{
			InitializeComponent();			
			// The fields are set first and the setters then run to paint every visual element;
			// SetScale(1) gives a size factor of 1 because 1 exceeds the default minimum of 0.5.
			prAlarmState = MapaObjectStates.Unknown;
			prConnectionState = MapaObjectConnectionStates.Unknown;
			prNum = 0;
			prLocation = new Point(0, 0)  ;
			prVisible = true;
			prEditable = false;
			ADR_Text.Text = "0";
			SetObjNum(0);
			HorizontalAlignment = HorizontalAlignment.Left;
			VerticalAlignment = VerticalAlignment.Top;
			SetConnectionStates(MapaObjectConnectionStates.Unknown);
			SetAlarmState(MapaObjectStates.Unknown);
			SetScale(1);
			SetSelected(false);
			SetMetka("");
			SetMetkaVisibility(true);

			MouseEnter += MapObj_MouseEnter;
			MouseLeave += MapObj_MouseLeave;
		}

		void MapObj_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
		{
			if (!prMetkaVis)
			{
				MetkaGrid.Visibility = System.Windows.Visibility.Hidden;
			}
		}

		void MapObj_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
		{
			if (!prMetkaVis)
			{
				MetkaGrid.Visibility = System.Windows.Visibility.Visible;
			}
		}

		#region IMapaObject Members

		public int GetObjListNum()
		{
			return prListNum;
		}

		public void SetObjListNum(int nenum)
		{
			prListNum = nenum;
		}

		public System.Windows.Point LocationObj
		{
			get { return prLocation; }
		}

		public void SetMetkaVisibility(bool NewState)
		{
			prMetkaVis = NewState;
			// Hidden rather than Collapsed, so the label keeps its layout space.
			MetkaGrid.Visibility = prMetkaVis ? Visibility.Visible : Visibility.Hidden;

		}
		/// <summary>
		/// Unlike the state setters, this raises ChangeState whatever the current state is.
		/// </summary>
		public void GenerateChangeStateEvent()
		{
			if (ChangeState != null)
			{
				ChangeState(this, e);
			}
		}

		public bool GetMetkaVisibility()
		{
			return prMetkaVis;
		}

		public void SetMetka(string NewMetka) //Метка	
		{
			prMetka = NewMetka;
			// With an update time set, the caption gains a second line such as "[05-03 14:20]";
			// the stored label stays without the stamp.
			MetkaText.Text = lastUpdateTime!=null ? prMetka + "\n[" + lastUpdateTime.Value.ToString("dd-MM HH:mm") + "]" : prMetka;
		}

		public string GetMetka() //Метка	
		{
			return prMetka;

		}

		public void SetMaxScale(double NewMaxScale)
		{
			prMaxScale = NewMaxScale;
		}

		public bool GetIsSelected()
		{
			return prIsSel;
		}

		public void SetSelected(bool IsSel)
		{
			prIsSel = IsSel;
			if (prIsSel)
			{
				SelBorder.Visibility = System.Windows.Visibility.Visible;
				// A marker whose label is not always shown reveals it while selected and hides it
				// again on deselection.
				if (!prMetkaVis)
				{
					MetkaGrid.Visibility = System.Windows.Visibility.Visible;
				}
			}
			else
			{
				SelBorder.Visibility = System.Windows.Visibility.Hidden;
				if (!prMetkaVis)
				{
					MetkaGrid.Visibility = System.Windows.Visibility.Hidden;
				}

			}
		}
		public MapaObjectStates GetAlamState()
		{
			return prAlarmState;
		}

		public MapaObjectConnectionStates GetConnectionState()
		{
			return prConnectionState;
		}

		public int GetObjNum()
		{
			return prNum;
		}

		public System.Windows.Point GetMapLocation()
		{
			// Rebuilds the location from the margin, which holds scaled pixels: after
			// SetMapLocation(200, 100) at scale 0.5 this stores and returns (100, 50).
			prLocation = new System.Windows.Point(Margin.Left, Margin.Top);
			return prLocation;
		}

		public bool GetIsVisible()
		{
			return prVisible;
		}

		public void SetObjNum(int NewNum)
		{
			prNum = NewNum;
		}

		public void SetObjMapNum(int newNum)
		{
			prObjMapNum = newNum;
			// Only the map number is displayed; SetObjNum changes no visual.
			ADR_Text.Text = prObjMapNum.ToString();
		}

		public int GetObjMapNum()
		{
			return prObjMapNum;
		}

		public void SetMapLocation(double x, double y)
		{
			prLocation = new System.Windows.Point(x, y);
			// The margin is the unscaled location times the current scale, so SetScale must have
			// run with the wanted scale first.
			Margin = new System.Windows.Thickness(prLocation.X * prScale, prLocation.Y * prScale, 0, 0);

		}

		public void SetIsVisible(bool nVis)
		{
			prVisible = nVis;
			if (prVisible) this.Visibility = System.Windows.Visibility.Visible;
			else this.Visibility = System.Windows.Visibility.Hidden;
		}

		public void SetIsEditable(bool IsEditable)
		{
			prEditable = IsEditable;

		}

		public void SetAlarmState(MapaObjectStates NewState, bool update = true)
		{	
			// Raises the event only on the transition into Error, not on repeats. It fires before
			// prAlarmState is updated, so handlers that call GetAlamState still see the previous
			// state.
			if (NewState == MapaObjectStates.Error && prAlarmState!=NewState)
			{
				if (ChangeState != null)
					ChangeState(this, e);
			}
			prAlarmState = NewState;
			if (prAlarmState == MapaObjectStates.Unknown)
			{
				// Unknown is gray, Error red, Good green, Mem yellow with black text; any other
				// value leaves the previous fill unchanged.
				SensorEl.Fill = new SolidColorBrush(Colors.Gray);				
				ADR_Text.Foreground = new SolidColorBrush(Colors.White);

			}
			else
			{
				if (prAlarmState == MapaObjectStates.Error)
				{
					SensorEl.Fill = new SolidColorBrush(Colors.Red);
					ADR_Text.Foreground = new SolidColorBrush(Colors.White);

				}
				else
				{
					if (prAlarmState == MapaObjectStates.Good)
					{
						SensorEl.Fill = new SolidColorBrush(Colors.Green);
						ADR_Text.Foreground = new SolidColorBrush(Colors.White);
					}
					else
					{
						if (prAlarmState == MapaObjectStates.Mem)
						{
							SensorEl.Fill = new SolidColorBrush(Colors.Yellow);
							ADR_Text.Foreground = new SolidColorBrush(Colors.Black);
						}
					}
				}
			}
		}
		public void SetConnectionStates(MapaObjectConnectionStates NewState, bool update = true)
		{
			// Raises the event only when the link first becomes Error. It fires before
			// prConnectionState changes, so handlers still see the previous state.
			if (NewState == MapaObjectConnectionStates.Error && prConnectionState != NewState)
			{
				if (ChangeState != null)
					ChangeState(this, e);
			}

			prConnectionState = NewState;
			// Unknown is light gray, Error indian red, MemEr yellow, Good light green; other
			// values keep the old fill.
			if (prConnectionState == MapaObjectConnectionStates.Unknown)
			{
				ConnectionEl.Fill = new SolidColorBrush(Colors.LightGray);
			}
			else
			{
				if (prConnectionState == MapaObjectConnectionStates.Error)
				{
					ConnectionEl.Fill = new SolidColorBrush(Colors.IndianRed);
				}
				else
				{
					if (prConnectionState == MapaObjectConnectionStates.MemEr)
					{
						ConnectionEl.Fill = new SolidColorBrush(Colors.Yellow);

					}
					else
					{
						if (prConnectionState == MapaObjectConnectionStates.Good)
						{
							ConnectionEl.Fill = new SolidColorBrush(Colors.LightGreen);
						}
					}
				}
			}
		}

		public void SetScale(double NewScale)
		{
			// The size factor is clamped to the range from prMaxScale to 1: with a minimum of 0.5,
			// scale 0.8 draws at 0.8, scale 2 at 1 and scale 0.3 at 0.5.
			if (NewScale > prMaxScale)
			{
				double sc = NewScale > 1 ? 1 : NewScale;

				this.VisualTransform = null;
				this.VisualTransform = new ScaleTransform(1, 1);
				// Only this final ScaleTransform stays in effect.
				this.VisualTransform = new ScaleTransform(sc, sc);
			}
			else
			{
				if (NewScale <= prMaxScale)
				{
					double sc = prMaxScale;
					this.VisualTransform = null;
					this.VisualTransform = new ScaleTransform(1, 1);
					this.VisualTransform = new ScaleTransform(sc, sc);


				}
			}
			// The position follows the full map scale even when the size is clamped. For example,
			// location (200, 100) at scale 0.3 gives margin (60, 30).
			this.Margin = new Thickness(prLocation.X * NewScale, prLocation.Y * NewScale, 0, 0);

			// Stored after the margin is computed; a later SetMaxScale takes effect only on the
			// next SetScale call.
			prScale = NewScale;
		}
		#endregion
	}
}
