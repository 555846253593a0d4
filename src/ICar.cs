/*
 * Input contract for a car: three read-write float axes and a handbrake flag.
 */
using System.Xml.Serialization;



	public interface ICar
	{
		float Accelarate { get; set; }

		float Brake { get; set; }

		float Steer { get; set; }

		bool Handbrake { get; set; }
	}
