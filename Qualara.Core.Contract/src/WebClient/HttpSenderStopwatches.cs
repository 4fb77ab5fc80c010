/*
 * Times one HTTP send. The total starts when the instance is created, and the serialization, call
 * and deserialization phases are timed from their start methods on. The serialization and call
 * stop methods must come after their starts. StopMeasurements ends deserialization and the total.
 */
using System.Diagnostics;

namespace Qualara.Core.Contract.WebClient;

internal class HttpSenderStopwatches
{
    /// <summary>
    /// Starts together with the instance, so the total runs from the moment Start is called.
    /// </summary>
    public Stopwatch MethodStopwatch { get; } = Stopwatch.StartNew();
    
    private HttpSenderStopwatches()
    {}
    
    public static HttpSenderStopwatches Start() => new ();
    
    public Stopwatch? SerializationStopwatch { get; private set; }
    public Stopwatch? DeserializeStopwatch { get; private set; }
    
    public Stopwatch? CallStopwatch { get; private set; }
    
    public void StartSerializationMeasurement() => SerializationStopwatch = Stopwatch.StartNew();

    public void StopSerializationMeasurement() => SerializationStopwatch!.Stop();

    public void StartCallMeasurement() => CallStopwatch = Stopwatch.StartNew();

    public void StopCallMeasurement() => CallStopwatch!.Stop();
    
    public void StartDeserializationMeasurement() => DeserializeStopwatch = Stopwatch.StartNew();

    public void StopMeasurements()
    {
        DeserializeStopwatch?.Stop();
        MethodStopwatch.Stop();
    }
    
    public string GetDisplayValue()
    {
        var totalTime = MethodStopwatch.ElapsedMilliseconds;
        var serializationTime = SerializationStopwatch?.ElapsedMilliseconds;
        var callTime = CallStopwatch?.ElapsedMilliseconds;
        var deserializeTime = DeserializeStopwatch?.ElapsedMilliseconds;

        // A phase that never started prints as empty, e.g. [120 ms] [3/110/ ms] when
        // deserialization didn't run.
        return $"[{totalTime} ms] [{serializationTime}/{callTime}/{deserializeTime} ms]";
    }
}
