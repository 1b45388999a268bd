/*
 * Holds one slot per enemy kind, each a read-write property over a private field, so Collisions
 * can pick a kind by string and reach the same slot in every container. Slots stay null until
 * assigned, and Collisions reads them without null checks, so each container in its list needs the
 * slot for every kind it is asked to process.
 */
using WingsSavior.Beach;
using WingsSavior.City;
using WingsSavior.Forest;
using WingsSavior.Mountain;
using WingsSavior.Planet;
using WingsSavior.Stages.Mountain;

namespace WingsSavior.Common.Layers
{
    public class Enemies
    {
        public PoliceMan PoliceMan { get { return policeMan; } set { policeMan = value; } }
        public Helicopter Helicopter { get { return helicopter; } set { helicopter = value; } }
        public StandardPlane Standard { get { return standardPlane; } set { standardPlane = value; } }
        public PlaneForest PlaneForest { get { return planeForest; } set { planeForest = value; } }
        public Torreta Torreta { get { return torreta; } set { torreta = value; } }
        public Kamikaze Kamikaze { get { return kamikaze; } set { kamikaze = value; } }
        public Apache Apache { get { return apache; } set { apache = value; } }
        /// <summary>
        /// The TorretaTrain property is backed by the field trainTorreta and is selected in
        /// Collisions by the string torreta_train.
        /// </summary>
        public TorretaTrain TorretaTrain { get { return trainTorreta; } set { trainTorreta = value; } }
        public TorretaMountain TorretaMountain { get { return torretaMountain; } set { torretaMountain = value; } }
        /// <summary>
        /// PlaneMountain returns a Plane, which Collisions selects with the string plane.
        /// </summary>
        public Plane PlaneMountain { get { return planeMountain; } set { planeMountain = value; } }
        public Rambo Rambo { get { return rambo; } set { rambo = value; } }
        public Eye Eye { get { return eye; } set { eye = value; } }
        /// <summary>
        /// Cono exposes a Conos and is selected by the string cono.
        /// </summary>
        public Conos Cono { get { return cono; } set { cono = value; } }
        public FlyingSaucer Saucer { get { return saucer; } set { saucer = value; } }
        public Asteroid Asteroid { get { return asteroid; } set { asteroid = value; } }
        public SpacePlane SpacePlane { get { return spacePlane; } set { spacePlane = value; } }
        public FanHelicopter FanHelicopter { get { return fanHelicopter; } set { fanHelicopter = value; } }
        private StandardPlane standardPlane;
        private PlaneForest planeForest;
        private Torreta torreta;
        private Kamikaze kamikaze;
        private Helicopter helicopter;
        private PoliceMan policeMan;
        private Apache apache;
        private Plane planeMountain;
        private Rambo rambo;
        private TorretaTrain trainTorreta;
        private TorretaMountain torretaMountain;
        private Eye eye;
        private Conos cono;
        private FlyingSaucer saucer;
        private Asteroid asteroid;
        private SpacePlane spacePlane;
        private FanHelicopter fanHelicopter;
    }
}
