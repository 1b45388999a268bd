/*
 * Reads the Xamarin.Essentials accelerometer. The constructor subscribes to its reading-changed
 * event, and the handler copies each new acceleration's X, Y and Z into public fields that callers
 * poll. StartAccelerometer and StopAccelerometer switch sensing on at UI speed or off and track it
 * in started. Stop does not reset the fields, so they keep the last reading.
 */
using System;
using Xamarin.Essentials;

namespace WingsSavior
{
    public class AccelerometerTest
    {
        public float dataX;
        public float dataY;
        public float dataZ;
        public bool started;
        SensorSpeed speed = SensorSpeed.UI;

        public AccelerometerTest()
        {
            // The subscription is never removed, so the static event keeps a reference to this
            // instance through the handler.
            Accelerometer.ReadingChanged += Accelerometer_ReadingChanged;
        }

        void Accelerometer_ReadingChanged(object sender, AccelerometerChangedEventArgs e)
        {
            AccelerometerData data = e.Reading;
            dataX = data.Acceleration.X;
            dataY = data.Acceleration.Y;
            dataZ = data.Acceleration.Z;
        }

        public void StartAccelerometer()
        {
            try
            {
                Accelerometer.Start(speed);
                // started becomes true only when Start returns without throwing, so it stays false
                // on unsupported devices or after any other error.
                started = true;
            }
            catch (FeatureNotSupportedException notSupportedEx)
            {
                // Feature not supported on device
            }
            catch (Exception ex)
            {
                // Other error has occurred.
            }
        }

        public void StopAccelerometer()
        {
            try
            {
                Accelerometer.Stop();
                started = false;
            }
            catch (FeatureNotSupportedException notSupportedEx)
            {
                // Feature not supported on device
            }
            catch (Exception ex)
            {
                // Other error has occurred.
            }
        }
    }
}
