/*
 * Scrolls the road. Each time TilesMaster updates its modules, every tile in the master's list
 * moves by the same negative z step, so the whole road slides along negative z together.
 */
using UnityEngine;
using Assets.Source.TileControl.Base;
using Assets.Source.TileControl.Components;
using Assets.Source.TileControl.Master;
using Assets.Source.DataControl.GameData;

namespace Assets.Source.TileControl.System
{
    /// <summary>
    /// Moduł odpowiedzialny za ruch kafelków
    /// </summary>
    public class TilesMotor : ITilesModule
    {
        private TilesMaster _tilesMaster;
        private Vector3 motionDirection = Vector3.zero;
        private float _time;
        private float _speed;

        public TilesMaster tilesMaster
        {
            get
            {
                return _tilesMaster;
            }
            set
            {
                _tilesMaster = value;
            }
        }

        public void initializeTilesModule(TilesMaster master)
        {
            tilesMaster = master;
        }

        public void updateTilesModule()
        {
            moveTiles();
        }

        /// <summary>
        /// Wprowadź ruch kafelków, liczony na podstawie danych ustawionych w skrypcie
        /// </summary>
        private void moveTiles()
        {
            _time = Time.deltaTime;
            _speed = GameDataContainer.instance.tilesMoveSpeed;
            // Only z is ever set, so x and y stay 0. With speed 20 and a 0.02 s frame, each tile
            // moves -0.4 per frame.
            motionDirection.z = _speed * _time * -1f;

            foreach (BaseTile tile in tilesMaster.tiles)
            {
                tile.moveTile(motionDirection);
            }
        }
    }
}
