using System.Drawing;
using TypesAndInterfaces;

namespace SensorControls
{
    /// <summary>
    /// Данные аналогового датчика: значение, состояние и цвет поля значения
    /// </summary>
    public struct AnalogSenData
    {
        public double Value;
        public AnalogSensorStates StateS;
        public Color l2Color;
    }
}
