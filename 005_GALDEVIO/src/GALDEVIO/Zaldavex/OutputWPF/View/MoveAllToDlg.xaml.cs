/*
 * A self-bound WPF dialog chooses how to move all items: to an absolute position, or left, right,
 * up or down by a distance. Five bool properties act as a radio group over one EMoveAllTo field.
 * Each setter selects its mode, re-notifies all five and passes mode, X, Y and distance to the
 * optional DrawPositionCB delegate, so the caller can draw a preview. The X, Y and distance
 * setters call that delegate only when the value actually changes. The caller reads the chosen
 * mode through MoveAllToMode once the dialog closes.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using System.ComponentModel;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    public partial class MoveAllToDlg : GALDEVIO.ModernUI.Windows.Controls.ModernDialog, INotifyPropertyChanged
	{
		#region Data members
		/// <summary>
		/// Only one mode is stored at a time. Until a mode setter runs, it holds the enum's zero
		/// value.
		/// </summary>
		private EMoveAllTo m_eMoveAllToMode;
		
		private DrawPositionCB m_DrawPositionCB;
		
		private double m_dbPosX;
		
		private double m_dbPosY;
		
		private double m_dbDistance;
		#endregion

		#region Constructor
		public MoveAllToDlg(bool u_boIsEndless, double u_dbLength, double u_dbCircum, double u_dbLeftOffset, double u_dbRightOffset, double u_dbCurPosX, double u_dbCurPosY, DrawPositionCB u_DrawPositionCB)
		{
			// The callback is stored before XPos and YPos are assigned, so those assignments
			// already invoke it when they differ from 0, even before InitializeComponent. Distance
			// = 0 never triggers it, because the field already holds 0.
			this.m_DrawPositionCB = u_DrawPositionCB;

			this.IsEndless = u_boIsEndless;
			this.Length = u_dbLength;
			this.Circumference = u_dbCircum;
			this.LeftOffset = u_dbLeftOffset;
			this.RightOffset = u_dbRightOffset;
			// For example, Length 1000, LeftOffset 20 and RightOffset 30 give CanvasMaxWidth 950
			// and CanvasMaxRight 970.
			this.CanvasMaxWidth = this.Length - this.RightOffset - this.LeftOffset;
			this.CanvasMaxRight = this.Length - this.RightOffset;
			this.XPos = u_dbCurPosX;
			this.YPos = u_dbCurPosY;
			this.Distance = 0;
			
			this.InitializeComponent();

			this.DataContext = this;
		}
		#endregion

		#region Public Properties
		public EMoveAllTo MoveAllToMode
		{
			get
			{
				return m_eMoveAllToMode;
			}
		}
		
		public bool IsEndless { get; set; }

		public double Length { get; set; }

		public double CanvasMaxWidth { get; set; }

		public double CanvasMaxRight { get; set; }

		public double Circumference { get; set; }

		public double LeftOffset { get; set; }

		public double RightOffset { get; set; }
		
		/// <summary>
		/// The setter ignores the assigned value: assigning either true or false selects position
		/// mode.
		/// </summary>
		public bool ToPosition
		{
			get
			{
                return this.m_eMoveAllToMode == EMoveAllTo.MoveAllTo_Position;
			}
			set
			{
                // All five flags are re-notified so every bound control re-reads its bool after
                // the single mode field changes.
                this.m_eMoveAllToMode = EMoveAllTo.MoveAllTo_Position;
				OnPropertyChanged("ToPosition");
				OnPropertyChanged("MoveLeft");
				OnPropertyChanged("MoveRight");
				OnPropertyChanged("MoveUp");
				OnPropertyChanged("MoveDown");

				// A null callback is allowed, and the preview step is then skipped.
				if(m_DrawPositionCB != null) 
				{
					m_DrawPositionCB(m_eMoveAllToMode, XPos, YPos, Distance);
				}
			}
		}

		/// <summary>
		/// Like ToPosition, this ignores the value and selects the left move on any assignment.
		/// </summary>
		public bool MoveLeft
		{
			get
			{
				return this.m_eMoveAllToMode == EMoveAllTo.MoveAllTo_Left;
			}
			set
			{
				this.m_eMoveAllToMode = EMoveAllTo.MoveAllTo_Left;
				OnPropertyChanged("ToPosition");
				OnPropertyChanged("MoveLeft");
				OnPropertyChanged("MoveRight");
				OnPropertyChanged("MoveUp");
				OnPropertyChanged("MoveDown");

				if(m_DrawPositionCB != null) 
				{
					m_DrawPositionCB(m_eMoveAllToMode, XPos, YPos, Distance);
				}
			}
		}

		/// <summary>
		/// Any assignment selects the right move, whatever the value.
		/// </summary>
		public bool MoveRight
		{
			get
			{
				return this.m_eMoveAllToMode == EMoveAllTo.MoveAllTo_Right;
			}
			set
			{
				this.m_eMoveAllToMode = EMoveAllTo.MoveAllTo_Right;
				OnPropertyChanged("ToPosition");
				OnPropertyChanged("MoveLeft");
				OnPropertyChanged("MoveRight");
				OnPropertyChanged("MoveUp");
				OnPropertyChanged("MoveDown");

				if(m_DrawPositionCB != null) 
				{
					m_DrawPositionCB(m_eMoveAllToMode, XPos, YPos, Distance);
				}
			}
		}

		/// <summary>
		/// Any assignment selects the upward move, whatever the value.
		/// </summary>
		public bool MoveUp
		{
			get
			{
				return this.m_eMoveAllToMode == EMoveAllTo.MoveAllTo_Up;
			}
			set
			{
				this.m_eMoveAllToMode = EMoveAllTo.MoveAllTo_Up;
				OnPropertyChanged("ToPosition");
				OnPropertyChanged("MoveLeft");
				OnPropertyChanged("MoveRight");
				OnPropertyChanged("MoveUp");
				OnPropertyChanged("MoveDown");

				if(m_DrawPositionCB != null) 
				{
					m_DrawPositionCB(m_eMoveAllToMode, XPos, YPos, Distance);
				}
			}
		}

		/// <summary>
		/// Any assignment selects the downward move, whatever the value.
		/// </summary>
		public bool MoveDown
		{
			get
			{
                return this.m_eMoveAllToMode == EMoveAllTo.MoveAllTo_Down;
			}
			set
			{
                this.m_eMoveAllToMode = EMoveAllTo.MoveAllTo_Down;
				OnPropertyChanged("ToPosition");
				OnPropertyChanged("MoveLeft");
				OnPropertyChanged("MoveRight");
				OnPropertyChanged("MoveUp");
				OnPropertyChanged("MoveDown");

				if(m_DrawPositionCB != null) 
				{
					m_DrawPositionCB(m_eMoveAllToMode, XPos, YPos, Distance);
				}
			}
		}

		public double XPos
		{
			get
			{
				return this.m_dbPosX;
			}
			set
			{
				// The comparison is exact on doubles, so assigning the same value neither notifies
				// nor redraws.
				if(m_dbPosX != value)
				{
					m_dbPosX = value;
					OnPropertyChanged("XPos");

					if(m_DrawPositionCB != null) 
					{
						m_DrawPositionCB(m_eMoveAllToMode, XPos, YPos, Distance);
					}
				}
			}
		}

		public double YPos
		{
			get
			{
				return this.m_dbPosY;
			}
			set
			{
				if(m_dbPosY != value)
				{
					m_dbPosY = value;
					OnPropertyChanged("YPos");

					if(m_DrawPositionCB != null) 
					{
						m_DrawPositionCB(m_eMoveAllToMode, XPos, YPos, Distance);
					}
				}
			}
		}

		/// <summary>
		/// The distance is passed to the callback alongside the position, whichever mode is active.
		/// </summary>
		public double Distance
		{
			get
			{
				return this.m_dbDistance;
			}
			set
			{
				if(m_dbDistance != value)
				{
					m_dbDistance = value;
					OnPropertyChanged("Distance");
					
					if(m_DrawPositionCB != null) 
					{
						m_DrawPositionCB(m_eMoveAllToMode, XPos, YPos, Distance);
					}					
				}
			}
		}
		#endregion

		#region Protected Events
		/// <summary>
		/// Only DialogResult is set, which closes a dialog shown with ShowDialog; the caller reads
		/// the mode and values from this instance afterwards.
		/// </summary>
		void OnOK(object sender, RoutedEventArgs e)
		{
			this.DialogResult = true;
		}

		void OnCancel(object sender, RoutedEventArgs e)
		{			
			this.DialogResult = false;
		}
		#endregion

        #region INotifyPropertyChanged implementation

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// This method is compiled out of non-DEBUG builds, and it throws only when
        /// ThrowOnInvalidPropertyName is true.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            //Verify that the property name exists
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                {
                    throw new Exception(msg);
                }
            }
        }

        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }

        #endregion
	}
}
