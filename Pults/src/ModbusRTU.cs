using System.Collections.Generic;

namespace Pults
{
    /// <summary>
    /// Посылка Modbus RTU: байты запроса, к которым добавляется контрольная сумма CRC-16
    /// </summary>
    public class ModbusRTUPacket
    {
        private readonly List<byte> packet = new List<byte>();

        /// <summary>
        /// Добавляет count байтов буфера, начиная с offset
        /// </summary>
        public void AddToPacket(byte[] buf, int offset, int count)
        {
            for (int i = offset; i < offset + count; i++)
                packet.Add(buf[i]);
        }

        /// <summary>
        /// Возвращает посылку; с addCrc к ней добавляется CRC-16 (младший байт первым)
        /// </summary>
        public byte[] GenerateSendPack(bool addCrc)
        {
            List<byte> result = new List<byte>(packet);
            if (addCrc)
            {
                int crc = ModbusRTU.Crc16(packet);
                result.Add((byte)(crc & 0xFF));
                result.Add((byte)(crc >> 8));
            }
            return result.ToArray();
        }
    }

    /// <summary>
    /// Формирование запросов записи Modbus RTU
    /// </summary>
    public static class ModbusRTU
    {
        /// <summary>
        /// CRC-16 Modbus: полином 0xA001, начальное значение 0xFFFF
        /// </summary>
        public static int Crc16(IEnumerable<byte> data)
        {
            int crc = 0xFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1;
            }
            return crc;
        }

        /// <summary>
        /// Старший (high) или младший байт 16-битного значения
        /// </summary>
        public static byte RetHiLowInt16(int value, bool high)
        {
            return (byte)(high ? (value >> 8) & 0xFF : value & 0xFF);
        }

        /// <summary>
        /// Функция 6: запись одного регистра
        /// </summary>
        public static byte[] GeneratePackF06(byte slave, int reg, int value)
        {
            ModbusRTUPacket pack = new ModbusRTUPacket();
            pack.AddToPacket(new byte[] { slave, 0x06, RetHiLowInt16(reg, true), RetHiLowInt16(reg, false),
                RetHiLowInt16(value, true), RetHiLowInt16(value, false) }, 0, 6);
            return pack.GenerateSendPack(true);
        }

        /// <summary>
        /// Функция 16: запись regCount регистров данными data (по два байта на регистр)
        /// </summary>
        public static byte[] GeneratePackF10(byte slave, int reg, byte[] data, int regCount)
        {
            ModbusRTUPacket pack = new ModbusRTUPacket();
            pack.AddToPacket(new byte[] { slave, 0x10, RetHiLowInt16(reg, true), RetHiLowInt16(reg, false),
                RetHiLowInt16(regCount, true), RetHiLowInt16(regCount, false), (byte)data.Length }, 0, 7);
            pack.AddToPacket(data, 0, data.Length);
            return pack.GenerateSendPack(true);
        }
    }
}
