// Namespaces that files name in their using lines and that hold no type the client uses.
namespace telvizo.configuration.ruleset { }
namespace telvizo.configuration.ruleset.services { }
namespace telvizo.configuration.ruleset.general { }
namespace telvizo.configuration.ruleset.actions { }
namespace telvizo_client_core { }
namespace telvizo.codingstandard.client { }
