using System;

namespace telvizo.configuration.client
{
	/// <summary>
	/// Класс, определяющий пакет ICMP
	/// </summary>
	public class IcmpPacket
	{
		/// <summary>
		/// Тип сообщения
		/// </summary>
		public byte Type;

		/// <summary>
		/// Код подтипа
		/// </summary>
		public byte SubCode;

		/// <summary>
		/// Контрольная сумма пакета
		/// </summary>
		public ushort CheckSum;

		/// <summary>
		/// Уникальный идентификатор
		/// </summary>
		public ushort Identifier;

		/// <summary>
		/// Порядковый номер пакета
		/// </summary>
		public ushort SequenceNumber;

		/// <summary>
		/// Данные
		/// </summary>
		public byte[] Data;
	}
}
