/*
 * Keeps the current input state, meaning pressed mouse buttons and keys, the last two mouse
 * positions, wheel delta and click count, and hands it to registered MouseKeyInteraction objects.
 * Button and key handlers first copy the pressed sets into the Prev lists, then update the state
 * from the event. Most handlers then run three separate passes over all interactions: activate,
 * apply, deactivate. Every interaction therefore decides on activation before any of them applies.
 * Release events and Clear run only the deactivate pass. Interactions read the state through the
 * internal properties of the handler passed to them. An Escape interaction that calls Clear is
 * registered on construction and again by ClearRegisterdInteractions.
 */
namespace BelleRex.Geometry.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    using BelleRex.Geometry;
    using BelleRex.Geometry.Math;

    public class MouseKeyHandler
    {
        private List<MouseKeyInteraction> _MouseKeyInteractions;
        private int _Delta;
        private int _Clicks;
        private Point _PreviousMousePosition;
        private Point _CurrentMousePosition;

        /// <summary>
        /// Current pressed sets; each button or key appears at most once because every add is
        /// guarded by Contains.
        /// </summary>
        private List<MouseButtons> _MousebuttonsPressed;
        private List<Keys> _KeysPressed;
        /// <summary>
        /// Copies of the pressed sets taken just before the current event changed them, so an
        /// interaction can compare before and after.
        /// </summary>
        private List<MouseButtons> _PrevMouseButtonsPressed;
        private List<Keys> _PrevKeysPressed;

        public List<MouseKeyInteraction> MouseKeyInteraction
        {
            get { return _MouseKeyInteractions; }
        }

        internal int Delta
        {
            get { return _Delta; }
        }

        internal int Clicks
        {
            get { return _Clicks; }
        }

        internal Point PreviousMousePosition
        {
            get { return _PreviousMousePosition; }
        }

        internal Point CurrentMousePosition
        {
            get { return _CurrentMousePosition; }
        }

        internal List<MouseButtons> MouseButtonsPressed
        {
            get { return _MousebuttonsPressed; }
        }

        internal List<Keys> KeysPressed
        {
            get { return _KeysPressed; }
        }

        internal List<MouseButtons> PrevMouseButtonsPressed
        {
            get { return _PrevMouseButtonsPressed; }
        }

        internal List<Keys> PrevKeysPressed
        {
            get { return _PrevKeysPressed; }
        }

        public MouseKeyHandler()
        {
            _MouseKeyInteractions = new List<MouseKeyInteraction>();
            _Delta = 0;
            _Clicks = 0;
            _PreviousMousePosition = Point.Empty;
            _CurrentMousePosition = Point.Empty;

            _MousebuttonsPressed = new List<MouseButtons>();
            _KeysPressed = new List<Keys>();
            _PrevMouseButtonsPressed = new List<MouseButtons>();
            _PrevKeysPressed = new List<System.Windows.Forms.Keys>();

            MouseKeyInteraction interaction = new MouseKeyInteraction(Keys.Escape,
                                                                      MouseKeyInteractionFireOn.PressedMouseKey,
                                                                      Clear,
                                                                      false);
            RegisterMouseKeyInteraction(interaction);
        }

        /// <summary>
        /// Besides emptying the pressed sets, it deactivates every interaction and sets both
        /// positions to Empty. The next mouse move then only records a position, and the move after
        /// that is the first to run the passes.
        /// </summary>
        public void Clear()
        {
            _MousebuttonsPressed.Clear();
            _KeysPressed.Clear();
            _MouseKeyInteractions.ForEach(interaction => interaction.DeactivateInteraction(this));
            _PrevMouseButtonsPressed.Clear();
            _PrevKeysPressed.Clear();
            _Delta = 0;
            _Clicks = 0;
            _PreviousMousePosition = Point.Empty;
            _CurrentMousePosition = Point.Empty;
        }

        /// <summary>
        /// Overload matching the callback signature the Escape interaction is built with; the
        /// interaction argument is ignored.
        /// </summary>
        private void Clear(MouseKeyInteraction interaction)
        {
            Clear();
        }

        /// <summary>
        /// Re-registers the Escape interaction after clearing so that Escape still resets the
        /// state.
        /// </summary>
        public void ClearRegisterdInteractions()
        {
            _MouseKeyInteractions.Clear();

            MouseKeyInteraction interaction = new MouseKeyInteraction(Keys.Escape,
                                                                      MouseKeyInteractionFireOn.PressedMouseKey,
                                                                      Clear,
                                                                      false);
            RegisterMouseKeyInteraction(interaction);
        }

        public bool RegisterMouseKeyInteraction(MouseKeyInteraction mkInteraction)
        {
            // Duplicates are found with the == operator, so no two entries compare equal; returns
            // true only when the interaction was added.
            bool duplicateInteraction = false;

            foreach (MouseKeyInteraction interaction in _MouseKeyInteractions)
            {
                if (interaction == mkInteraction)
                {
                    duplicateInteraction = true;
                    break;
                }
            }

            if (duplicateInteraction == false)
                _MouseKeyInteractions.Add(mkInteraction);

            return !duplicateInteraction;
        }

        public bool UnRegisterMouseKeyInteraction(MouseKeyInteraction mkInteraction)
        {
            bool found = false;

            foreach (MouseKeyInteraction interaction in _MouseKeyInteractions)
            {
                // The break right after Remove is required, because continuing a foreach over the
                // list just modified would throw InvalidOperationException. Only the first match
                // is removed.
                if (interaction == mkInteraction)
                {
                    found = true;
                    _MouseKeyInteractions.Remove(interaction);
                    break;
                }
            }

            return found;
        }

        public void HandleMouseMoveEvent(MouseEventArgs me)
        {
            // Zeroed so interactions reacting to a move do not see a wheel delta or click count
            // left over from an earlier event.
            _Delta = 0;
            _Clicks = 0;

            _PreviousMousePosition = _CurrentMousePosition;
            _CurrentMousePosition = me.Location;

            // Skips the passes on the first move after construction or Clear, when there is no
            // earlier position. Point.IsEmpty is also true for (0, 0), so a move starting from
            // exactly that position is skipped too.
            if (!_PreviousMousePosition.IsEmpty)
            {
                _MouseKeyInteractions.ForEach(interaction => interaction.ActivateMouseMoveInteraction(this));
                _MouseKeyInteractions.ForEach(interaction => interaction.ApplyMouseMoveInteraction(this));
                _MouseKeyInteractions.ForEach(interaction => interaction.DeactivateInteraction(this));
            }
        }

        public void HandleMouseWheelEvent(MouseEventArgs me)
        {
            // Only the delta changes before the passes; clicks and the Prev sets keep their
            // earlier values.
            _Delta = me.Delta;

            _MouseKeyInteractions.ForEach(interaction => interaction.ActivateMouseWheelInteraction(this));
            _MouseKeyInteractions.ForEach(interaction => interaction.ApplyMouseWheelInteraction(this));
            _MouseKeyInteractions.ForEach(interaction => interaction.DeactivateInteraction(this));
        }

        public void HandleMouseDownEvent(MouseEventArgs me)
        {
            // Snapshot taken before the button is added, so PrevMouseButtonsPressed lacks the
            // newly pressed button. Delta is not reset here.
            _PrevMouseButtonsPressed.Clear();
            _PrevMouseButtonsPressed.AddRange(_MousebuttonsPressed);
            _PrevKeysPressed.Clear();
            _PrevKeysPressed.AddRange(_KeysPressed);

            // Taken from the event, for example 2 for a double click.
            _Clicks = me.Clicks;
            if (!_MousebuttonsPressed.Contains(me.Button))
                _MousebuttonsPressed.Add(me.Button);

            _MouseKeyInteractions.ForEach(interaction => interaction.ActivateInteraction(this));
            _MouseKeyInteractions.ForEach(interaction => interaction.ApplyInteraction(this));
            _MouseKeyInteractions.ForEach(interaction => interaction.DeactivateInteraction(this));
        }

        public void HandleMouseUpEvent(MouseEventArgs me)
        {
            _Delta = 0;
            _Clicks = 0;

            _PrevMouseButtonsPressed.Clear();
            _PrevMouseButtonsPressed.AddRange(_MousebuttonsPressed);
            _PrevKeysPressed.Clear();
            _PrevKeysPressed.AddRange(_KeysPressed);

            // Removing a button that was never recorded changes nothing.
            if (_MousebuttonsPressed.Contains(me.Button))
                _MousebuttonsPressed.Remove(me.Button);

            // A release only deactivates and runs no apply pass, so interactions act on presses,
            // moves and wheel turns but not on releases.
            _MouseKeyInteractions.ForEach(interaction => interaction.DeactivateInteraction(this));
        }

        /// <summary>
        /// Works like a mouse release: the key leaves the pressed set and only the deactivate pass
        /// runs.
        /// </summary>
        public void HandleKeyUpEvent(KeyEventArgs ke)
        {
            _Delta = 0;
            _Clicks = 0;

            _PrevMouseButtonsPressed.Clear();
            _PrevMouseButtonsPressed.AddRange(_MousebuttonsPressed);
            _PrevKeysPressed.Clear();
            _PrevKeysPressed.AddRange(_KeysPressed);

            if (_KeysPressed.Contains(ke.KeyCode))
                _KeysPressed.Remove(ke.KeyCode);

            _MouseKeyInteractions.ForEach(interaction => interaction.DeactivateInteraction(this));
        }

        public void HandleKeyDownEvent(KeyEventArgs ke)
        {
            _Delta = 0;
            _Clicks = 0;

            _PrevMouseButtonsPressed.Clear();
            _PrevMouseButtonsPressed.AddRange(_MousebuttonsPressed);
            _PrevKeysPressed.Clear();
            _PrevKeysPressed.AddRange(_KeysPressed);

            // A held key that raises KeyDown repeatedly stays listed once, but each repeat runs
            // all three passes again.
            if (!_KeysPressed.Contains(ke.KeyCode))
                _KeysPressed.Add(ke.KeyCode);

            _MouseKeyInteractions.ForEach(interaction => interaction.ActivateInteraction(this));
            _MouseKeyInteractions.ForEach(interaction => interaction.ApplyInteraction(this));
            _MouseKeyInteractions.ForEach(interaction => interaction.DeactivateInteraction(this));
        }

        /// <summary>
        /// Same as HandleKeyDownEvent except that delta and clicks are not reset. If KeyDown
        /// follows for the same press, the Contains check keeps the key listed once, but the passes
        /// run a second time.
        /// </summary>
        public void HandlePreviewKeyDownEvent(PreviewKeyDownEventArgs ke)
        {
            _PrevMouseButtonsPressed.Clear();
            _PrevMouseButtonsPressed.AddRange(_MousebuttonsPressed);
            _PrevKeysPressed.Clear();
            _PrevKeysPressed.AddRange(_KeysPressed);

            if (!_KeysPressed.Contains(ke.KeyCode))
                _KeysPressed.Add(ke.KeyCode);

            _MouseKeyInteractions.ForEach(interaction => interaction.ActivateInteraction(this));
            _MouseKeyInteractions.ForEach(interaction => interaction.ApplyInteraction(this));
            _MouseKeyInteractions.ForEach(interaction => interaction.DeactivateInteraction(this));
        }
    }
}
