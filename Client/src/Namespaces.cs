// Namespaces that files import and take nothing from.
namespace KOFSDK { }
namespace Common { }
namespace QUATENIX.Serialize { }
namespace cn.daltetor.quatenix.common.protocol.types { }
