/*
 * Runs a service call after validating its request and turns any exception into a failed response
 * of the expected type instead of letting it propagate. Validation failures are wrapped as
 * RequestValidationException so they map to a validation error code. CreateFailedResponse uses
 * reflection to find the value type of the response, wraps an Error built by CreateError into
 * ErrorOrValue, and calls the response type's static Create. When the expected return type is
 * Task<>, the failed response is wrapped in a completed task. Each failure is passed to the
 * current request logger when one is present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Qualara.Core.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Exceptions;
using Qualara.Core.Contract.Exceptions;
using Qualara.Core.Contract.Json;
using Qualara.Core.Contract.Response;
using Qualara.Core.Logging;

namespace Qualara.Core.ServiceProxy
{
    public class ServiceProxyBehaviour
    {
        private readonly IRequestLoggerAccessor _requestLoggerAccessor;

        public ServiceProxyBehaviour(IRequestLoggerAccessor requestLoggerAccessor)
        {
            _requestLoggerAccessor = requestLoggerAccessor;
        }

        /// <summary>
        /// Any failure here, including a null request, is rethrown as RequestValidationException,
        /// so CreateError maps it to ErrorCode.Validation rather than a generic error.
        /// </summary>
        private static void ValidateRequest(IRequest request)
        {
            try
            {
                // For this interface type the default is null.
                if (request == default)
                {
                    throw new ArgumentNullException(nameof(request));
                }
                
                // Only Request subclasses are validated; other IRequest implementations pass
                // without checks.
                if (request is Request defaultRequest)
                {
                    defaultRequest.Validate();
                }
            }
            catch (Exception e)
            {
                //Wrap other exceptions into RequestValidationException
                throw new RequestValidationException(new[] { e });
            }
        }

        public Task<Response<TResult>> InvokeRequestAsync<TRequest, TResult>(TRequest request) where TRequest : Request, IAsyncServerRequest<TResult>
        {
            // The execution runs inside InvokeMethodAsync's try block, so validation errors and
            // faults from the awaited task both become failed responses.
            return InvokeMethodAsync(request, () => request.ExecuteAsync().ToSuccessResponseAsync() );
        }

        public TResponse InvokeMethod<TRequest, TResponse>(TRequest request, Func<TResponse> serviceCall)
            where TRequest : IRequest
            where TResponse : IResponse
        {
            try
            {
                ValidateRequest(request);

                // Any exception from the call itself is caught below, as well as validation
                // failures.
                return serviceCall.Invoke();
            }
            catch (Exception e)
            {
                // If TResponse lacks ErrorOrValue or a matching Create, this throws
                // NotSupportedException from inside the catch block, and that exception leaves the
                // method.
                var (response, error) = CreateFailedResponse(e, typeof (TResponse));

                // With no current logger the error is not logged, and the failed response is still
                // returned.
                _requestLoggerAccessor.Logger?.HandleError(e, error);

                return (TResponse)response;
            }
        }
        
        public async Task<TResponse> InvokeMethodAsync<TRequest, TResponse>(TRequest request, Func<Task<TResponse>> serviceCallAsync)
            where TRequest : IRequest
            where TResponse : IResponse
        {
            try
            {
                ValidateRequest(request);

                return await serviceCallAsync.Invoke();
            }
            catch (Exception e)
            {
                // TResponse is the awaited type here, not a Task, so CreateFailedResponse returns
                // the response object itself.
                var (response, error) = CreateFailedResponse(e, typeof (TResponse));

                _requestLoggerAccessor.Logger?.HandleError(e, error);

                return (TResponse)response;
            }
        }

        private static bool IsTask(Type type)
        {
            // Only Task<T> counts; a plain Task or any other generic type is treated as the
            // response type itself.
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>);
        }

        private static Type GetResponseType(Type returnType)
        {
            if (!IsTask(returnType))
            {
                return returnType;
            }

            // For Task<Response<int>> this gives Response<int>.
            return returnType.GetGenericArguments()[0];
        }

        private static object CreateTaskResponse(Type responseType, object failureResponse)
        {
            // Calls Task.FromResult for the response type, giving an already completed task that
            // holds the failed response.
            return typeof (Task)
                .GetMethod(nameof(Task.FromResult))
                .MakeGenericMethod(responseType)
                .Invoke(null, new[] { failureResponse });
        }

        /// <summary>
        /// For Task&lt;Response&lt;int&gt;&gt;: the response type is Response&lt;int&gt;,
        /// ErrorOrValue has type ErrorOrValue&lt;int&gt; so the value type is int, an
        /// ErrorOrValue&lt;int&gt; is built from the error, Response&lt;int&gt;.Create turns it
        /// into a response, and Task.FromResult wraps that.
        /// </summary>
        public static (object, Error) CreateFailedResponse(Exception e, Type returnType)
        {
            Type responseType = GetResponseType(returnType);

            PropertyInfo errorOrValueProperty = responseType.GetProperty(nameof(Response<bool>.ErrorOrValue));
            
            if (errorOrValueProperty == null)
            {
                throw new NotSupportedException(
                    $"Response type [{responseType.FullName}] does not have a property [{nameof(Response<bool>.ErrorOrValue)}]");
            }
            
            // Single throws unless the property's type has exactly one generic argument.
            Type valueType = errorOrValueProperty.PropertyType.GetGenericArguments().Single();
            
            var error = CreateError(e);
            // Needs an ErrorOrValue<> constructor that accepts an Error.
            object errorOrValue = Activator.CreateInstance(
                typeof (ErrorOrValue<>).MakeGenericType(valueType), error);
            
            // Looks for a Create overload whose single parameter is exactly that ErrorOrValue
            // type.
            MethodInfo createMethod = responseType.GetMethod(nameof(Response<bool>.Create), new[] { errorOrValue.GetType() });
            
            if (createMethod == null)
            {
                throw new NotSupportedException(
                    $"Response type [{responseType.FullName}] does not have a method [{nameof(Response<bool>.Create)}]");
            }
            
            object response = createMethod.Invoke(
                null, new[] { errorOrValue });

            // The Error is returned as well so callers can log it without reading it back out of
            // the response.
            return (IsTask(returnType) ? CreateTaskResponse(responseType, response) : response, error);
        }

        private static Error CreateError(Exception exception)
        {
            string message = null;
            ErrorCode code;
            string messageData = null;

            // The first matching case wins, so if a listed exception type derives from one listed
            // earlier, the earlier code is used.
            switch (exception)
            {
                case RequestValidationException requestValidationException:
                    {
                        code = ErrorCode.Validation;
                        message = requestValidationException.ToResponseErrorMessage();
                        break;
                    }

                case TenantDatabaseSettingsNotFoundException tenantDatabaseSettingsNotFoundException:
                    {
                        code = ErrorCode.NoTenant;
                        message = tenantDatabaseSettingsNotFoundException.Message;
                        break;
                    }

                case AccessDeniedException accessDeniedException:
                    {
                        code = ErrorCode.AccessDenied;
                        // Only this case adds a prefix to the exception message.
                        message = $"Access denied : {accessDeniedException.Message}";
                        break;
                    }

                case EntityNotExistsException entityNotExistsException:
                    {
                        code = ErrorCode.NotExists;
                        message = entityNotExistsException.Message;
                        break;
                    }

                case FeatureAccessDeniedException featureAccessDeniedException:
                    {
                        code = ErrorCode.FeatureAccessDenied;
                        message = featureAccessDeniedException.Message;
                        break;
                    }

                case AppAccessDeniedException appAccessDeniedException:
                    {
                        code = ErrorCode.AppAccessDenied;
                        message = appAccessDeniedException.Message;
                        break;
                    }

                case ServerTimeoutException serverTimeoutException:
                    {
                        code = ErrorCode.Timeout;
                        message = serverTimeoutException.Message;
                        break;
                    }
                    
                case JsonDeserializationException jsonDeserializationException:
                    {
                        code = ErrorCode.JsonDeserializationError;
                        message = jsonDeserializationException.Message;
                        // For deserialization errors the details carry the JSON data instead of
                        // the exception text.
                        messageData = jsonDeserializationException.JsonData;
                        break;
                    }

                default:
                    {
                        code = ErrorCode.InternalError;
                        message = exception.Message;
                        break;
                    }
            }

            // Every case except JSON deserialization puts the translated exception text in the
            // details.
            return new Error(code, message, messageData ?? ExceptionTranslator.ToString(exception));
        }
        
        public IEnumerable<Type> GetRequiredInterfaces() => Type.EmptyTypes;

        public bool WillExecute => true;
    }
}
