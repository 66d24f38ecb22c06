/*
 * Holds process-wide conversion state behind one lazily created instance: a scale factor, the
 * current material, texture and z-ref attributes, the latest texture coordinates, and a set of
 * per-item-type counters. GetExpID hands out sequential string IDs with a separate count for each
 * recognised start string, so an ID is unique only within its own item type. Nothing shown resets
 * this state, so counts keep rising for every caller.
 */
using System;
using exp2dae.Exp.Attributes;

namespace exp2dae.Exp
{
    public class GlobalAttributes
    {
        private static GlobalAttributes _Instance;
        public static GlobalAttributes Instance
        {
            get
            {
                // The instance is built on the first read of Instance, and every later read
                // returns that same object.
                if (_Instance == null)
                {
                    _Instance = new GlobalAttributes();
                }
                return _Instance;
            }
        }

        /// <summary>
        /// Protected, so outside code reaches the shared state through Instance rather than
        /// building its own copy.
        /// </summary>
        protected GlobalAttributes()
        {
            // The current attributes start as fresh ExpAttribute objects rather than null.
            CurrentMaterial = new exp2dae.Exp.Attributes.ExpAttribute();
            CurrentTexture = new ExpAttribute();
            CurrentZRef = new exp2dae.Exp.Attributes.ExpAttribute();
            LatestTextureCoordinates = new ExpAttribute();

            Scale = .001;
        }

        public double Scale { get; set; }

        /// <summary>
        /// Each counter holds the next ID for its item type, starting at 0.
        /// </summary>
        private int _BeginID = 0;
        private int _BeginLevel = 0;
        private int _BeginFloor = 0;
        private int _Begin3D = 0;
        private int _BeginOpening = 0;
        private int _BeginPlatform = 0;
        private int _BeginWall = 0;
        private int _Thread = 0;
        private int _String = 0;
        private int _Riser = 0;
        private int _List = 0;
        private int _Post = 0;
        private int _Handrail = 0;
        private int _Bottomrail = 0;
        private int _Baluster = 0;
        private int _Geometry = 0;
        private int _Object3d = 0;

        /// <summary>
        /// Post-increment returns the count before advancing it. The first "#FLOOR" item... rather,
        /// the first "#BEGIN_FLOOR" item gets "0" and the second gets "1", while a first "#POST"
        /// item still gets "0".
        /// </summary>
        public string GetExpID(ExpItem expItem)
        {
            // This is an exact match, so "#BEGIN_LEVEL..." strings fall through to the prefix
            // check below.
            if (expItem.StartString == "#BEGIN")
            {
                return (_BeginID++).ToString();
            }
            // This is a prefix match, so any start string beginning with "#BEGIN_LEVEL" shares
            // this one counter.
            if (expItem.StartString.StartsWith("#BEGIN_LEVEL"))
            {
                return (_BeginLevel++).ToString();
            }
            if (expItem.StartString == "#BEGIN_FLOOR")
            {
                return (_BeginFloor++).ToString();
            }
            if (expItem.StartString == "#BEGIN_3D")
            {
                return (_Begin3D++).ToString();
            }
            if (expItem.StartString == "#BEGIN_OPENING")
            {
                return (_BeginOpening++).ToString();
            }
            if (expItem.StartString == "#BEGIN_PLATFORM")
            {
                return (_BeginPlatform++).ToString();
            }
            if (expItem.StartString == "#BEGIN_WALL")
            {
                return (_BeginWall++).ToString();
            }
            if (expItem.StartString == "#TREAD")
            {
                return (_Thread++).ToString();
            }
            if (expItem.StartString == "#STRING")
            {
                return (_String++).ToString();
            }
            if (expItem.StartString == "#RISER")
            {
                return (_Riser++).ToString();
            }
            if (expItem.StartString == "#LIST")
            {
                return (_List++).ToString();
            }
            if (expItem.StartString == "#POST")
            {
                return (_Post++).ToString();
            }
            if (expItem.StartString == "#HANDRAIL")
            {
                return (_Handrail++).ToString();
            }
            if (expItem.StartString == "#BOTTOMRAIL")
            {
                return (_Bottomrail++).ToString();
            }
            if (expItem.StartString == "#BALUSTER")
            {
                return (_Baluster++).ToString();
            }
            if (expItem.StartString == "#GEOMETRY")
            {
                return (_Geometry++).ToString();
            }
            if (expItem.StartString == "#OBJECT3D")
            {
                return (_Object3d++).ToString();
            }


            // Any other start string lands here, including one like "#BEGIN_FLOORX". A null
            // StartString fails earlier, at the StartsWith call.
            throw new NotImplementedException("Exp Type not found in GlobalAttributes.GetExpID(...)");
        }

        public ExpAttribute CurrentMaterial { get; set; }
        public ExpAttribute CurrentTexture { get; set; }
        public ExpAttribute CurrentZRef { get; set; }
        public ExpAttribute LatestTextureCoordinates { get; set; }


    }
}
