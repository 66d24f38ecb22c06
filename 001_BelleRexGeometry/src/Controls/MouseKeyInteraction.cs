namespace BelleRex.Geometry.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    /// <summary>
    /// The event on which a <see cref="MouseKeyInteraction"/> fires.
    /// </summary>
    public enum MouseKeyInteractionFireOn
    {
        PressedMouseKey,
        MouseMove,
        MouseWheel
    }

    /// <summary>
    /// Calls back when its key or mouse button (Keys.LButton, RButton, MButton, XButton1,
    /// XButton2) goes down, or on a mouse move or wheel turn while it is held; Keys.None needs
    /// nothing held. An exclusive interaction fires only while nothing else is pressed.
    /// </summary>
    public class MouseKeyInteraction
    {
        private Keys _MouseKey;
        private MouseKeyInteractionFireOn _FireOn;
        private Action<MouseKeyInteraction> _Callback;
        private bool _Exclusive;
        private bool _Active;

        public MouseKeyInteraction(Keys mouseKey, MouseKeyInteractionFireOn fireOn, Action<MouseKeyInteraction> callback, bool exclusive)
        {
            _MouseKey = mouseKey;
            _FireOn = fireOn;
            _Callback = callback;
            _Exclusive = exclusive;
        }

        internal void ActivateInteraction(MouseKeyHandler handler)
        {
            // Only the event that presses the key activates it, not the repeats while it is held.
            _Active = _FireOn == MouseKeyInteractionFireOn.PressedMouseKey
                      && IsPressed(handler.KeysPressed, handler.MouseButtonsPressed)
                      && !IsPressed(handler.PrevKeysPressed, handler.PrevMouseButtonsPressed);
        }

        internal void ActivateMouseMoveInteraction(MouseKeyHandler handler)
        {
            _Active = _FireOn == MouseKeyInteractionFireOn.MouseMove
                      && IsPressed(handler.KeysPressed, handler.MouseButtonsPressed);
        }

        internal void ActivateMouseWheelInteraction(MouseKeyHandler handler)
        {
            _Active = _FireOn == MouseKeyInteractionFireOn.MouseWheel
                      && IsPressed(handler.KeysPressed, handler.MouseButtonsPressed);
        }

        internal void ApplyInteraction(MouseKeyHandler handler)
        {
            if (_Active)
                _Callback(this);
        }

        internal void ApplyMouseMoveInteraction(MouseKeyHandler handler)
        {
            if (_Active)
                _Callback(this);
        }

        internal void ApplyMouseWheelInteraction(MouseKeyHandler handler)
        {
            if (_Active)
                _Callback(this);
        }

        internal void DeactivateInteraction(MouseKeyHandler handler)
        {
            _Active = false;
        }

        private bool IsPressed(List<Keys> keys, List<MouseButtons> buttons)
        {
            int held = (_MouseKey == Keys.None) ? 0 : 1;
            if (_Exclusive && keys.Count + buttons.Count != held)
                return false;
            MouseButtons button = MouseButtons.None;
            switch (_MouseKey)
            {
                case Keys.LButton: button = MouseButtons.Left; break;
                case Keys.RButton: button = MouseButtons.Right; break;
                case Keys.MButton: button = MouseButtons.Middle; break;
                case Keys.XButton1: button = MouseButtons.XButton1; break;
                case Keys.XButton2: button = MouseButtons.XButton2; break;
            }
            return held == 0 || keys.Contains(_MouseKey) || (button != MouseButtons.None && buttons.Contains(button));
        }
    }
}
