/*
 * Holds one HUD crystal slot's State as an EZData int property; the HUD Root writes a CrystalState
 * value, cast to int, into it.
 */
using EZData;

namespace Valtatro.Golf.GUI.HUD
{
	public class Crystal: Context
	{
		private readonly Property<int> _privateStateProperty = new Property<int>();

        public Crystal()
		{
        }
        public Property<int> StateProperty
        {
            get { return _privateStateProperty; }
        }
        public int State
        {
            get { return StateProperty.GetValue(); }
            set { StateProperty.SetValue(value); }
        }

	}
}
