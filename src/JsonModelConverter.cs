using System;
using Newtonsoft.Json;
using strange.extensions.injector.api;

/// <summary>
/// Reads a model interface from JSON into the class the context binds to it, so saved models come
/// back injected. Writing is left to the default serializer.
/// </summary>
public class JsonModelConverter<T> : JsonConverter {
    private IInjectionBinder _binder;

    public JsonModelConverter(IInjectionBinder binder) {
        _binder = binder;
    }

    public override bool CanWrite {
        get { return false; }
    }

    public override bool CanConvert(Type objectType) {
        return objectType == typeof(T);
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
        T model = _binder.GetInstance<T>();
        serializer.Populate(reader, model);
        return model;
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
        throw new NotSupportedException();
    }
}
