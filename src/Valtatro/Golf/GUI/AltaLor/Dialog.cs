/*
 * Base for the account dialogs. Setting Visible to true runs Start once, on the first showing, and
 * then Show on every showing, both before the bindable value changes. Setting it to false only
 * updates the property.
 */
using EZData;
using UnityEngine;

namespace Valtatro.Golf.GUI.AltaLor
{
	public abstract class Dialog : Context, IDialog
	{
		private bool started;

		protected Dialog()
		{
		}
		
		private readonly EZData.Property<bool> _privateVisibleProperty = new EZData.Property<bool>();
		public EZData.Property<bool> VisibleProperty
		{
			get
			{
				return _privateVisibleProperty;
			}
		}
		
		public bool Visible
		{
			get
			{
				return VisibleProperty.GetValue();
			}
            set
            {
				if (!started && value)
				{
					Start();
					started = true;
				}
				if (value)
				{
					Show();
				}
				VisibleProperty.SetValue(value);
			}
        }

		protected virtual void Start()
		{
		}

		protected virtual void Show()
		{
		}
		
		public virtual void Back()
		{
		}
	}
}
