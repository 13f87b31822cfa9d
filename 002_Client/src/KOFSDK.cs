namespace KOFSDK { }
