// Accounts and sessions: register, sign in, restore a session from its refresh token, sign out.

use crate::callbacks::TokenListenerRef;
use crate::ffi::{arg_str, ret, CoreError, RustBuffer};
use crate::store::{fnv, lock, now, random_u64, Core, Service};
use std::sync::Arc;

/// The User record the app sees.
#[derive(Default, Clone, Debug, PartialEq)]
pub struct User {
    pub id: String,
    pub email: String,
    pub name: String,
    pub color: String,
    pub email_verified: bool,
}
persist!(User { id, email, name, color, email_verified });

#[derive(Default, Clone)]
pub struct Account {
    pub user: User,
    pub salt: String,
    pub password_hash: u64,
    pub created_at: String,
}
persist!(Account { user, salt, password_hash, created_at });

/// A core's signed-in state (not saved: a new core restores it from the refresh token).
#[derive(Clone)]
pub struct Session {
    pub account: String,
    pub token: String,
}

/// SignedIn = { user: User, refresh_token: String }
#[derive(Default)]
pub struct SignedIn {
    pub user: User,
    pub refresh_token: String,
}
persist!(SignedIn { user, refresh_token });

const COLORS: [&str; 8] = ["#E57373", "#F06292", "#BA68C8", "#7986CB", "#4FC3F7", "#4DB6AC", "#AED581", "#FFB74D"];

/// A fresh salt for `hash_password`.
pub fn new_salt() -> String {
    format!("{:016x}", random_u64())
}

pub fn hash_password(salt: &str, password: &str) -> u64 {
    (0..1000).fold(fnv(salt.as_bytes()), |h, _| fnv(&[&h.to_be_bytes()[..], password.as_bytes(), salt.as_bytes()].concat()))
}

impl Service {
    pub fn account_by_email(&self, email: &str) -> Option<&Account> {
        let email = email.trim().to_lowercase();
        self.accounts.iter().find(|a| a.user.email.to_lowercase() == email)
    }

    /// A new refresh token for `account`.
    pub fn issue_token(&mut self, account: &str) -> String {
        let token = crate::people::new_token("rt");
        self.tokens.insert(token.clone(), account.to_string());
        token
    }
}

impl Core {
    /// Makes `account` this core's session with a new token, revoking the token it replaces.
    fn start_session(&self, s: &mut Service, account: &str) -> SignedIn {
        let token = s.issue_token(account);
        if let Some(old) = lock(&self.session).replace(Session { account: account.into(), token: token.clone() }) {
            s.tokens.remove(&old.token);
        }
        let user = s.account(account).map(|a| a.user.clone()).unwrap_or_default();
        SignedIn { user, refresh_token: token }
    }

    /// The signed-in account's User.
    pub fn current_user(&self) -> Result<User, CoreError> {
        let id = self.me()?;
        self.with_service(|s| s.account(&id).map(|a| a.user.clone())).ok_or(CoreError::SignedOut)
    }
}

fn register(core: &Core, name: String, email: String, password: String) -> Result<SignedIn, CoreError> {
    let email = email.trim().to_string();
    if email.is_empty() || password.is_empty() {
        return Err(CoreError::invalid("Email and password are required"));
    }
    core.with_service(|s| {
        if s.account_by_email(&email).is_some() {
            return Err(CoreError::server(409, "An account with this email already exists", "email_taken"));
        }
        let id = s.new_id("usr");
        let name = match name.trim() {
            "" => email.split('@').next().unwrap_or(&email).to_string(),
            n => n.to_string(),
        };
        let salt = new_salt();
        let color = COLORS[(fnv(id.as_bytes()) % COLORS.len() as u64) as usize].to_string();
        s.accounts.push(Account {
            user: User { id: id.clone(), email, name, color, email_verified: false },
            password_hash: hash_password(&salt, &password),
            salt,
            created_at: now(),
        });
        Ok(core.start_session(s, &id))
    })
}

fn sign_in(core: &Core, email: String, password: String) -> Result<SignedIn, CoreError> {
    core.with_service(|s| {
        let id = s
            .account_by_email(&email)
            .filter(|a| a.password_hash == hash_password(&a.salt, &password))
            .map(|a| a.user.id.clone())
            .ok_or_else(|| CoreError::server(401, "Invalid email or password", "invalid_credentials"))?;
        Ok(core.start_session(s, &id))
    })
}

pub(crate) fn restore_session(core: &Core, token: String) -> Result<SignedIn, CoreError> {
    let signed = core.with_service(|s| {
        let id = s.tokens.remove(&token).filter(|id| s.account(id).is_some());
        let id = id.ok_or_else(|| CoreError::server(401, "Session expired, please sign in again", "invalid_token"))?;
        Ok(core.start_session(s, &id))
    })?;
    let listener = lock(&core.token_listener).clone();
    if let Some(l) = listener {
        l.on_token_rotated(&signed.refresh_token);
    }
    Ok(signed)
}

export!(fn uniffi_nv_core_fn_method_core_register(core: &Core, name: RustBuffer, email: RustBuffer, password: RustBuffer) -> RustBuffer {
    Ok(ret(&register(core, arg_str(name), arg_str(email), arg_str(password))?))
});

export!(fn uniffi_nv_core_fn_method_core_sign_in(core: &Core, email: RustBuffer, password: RustBuffer) -> RustBuffer {
    Ok(ret(&sign_in(core, arg_str(email), arg_str(password))?))
});

export!(fn uniffi_nv_core_fn_method_core_restore_session(core: &Core, refresh_token: RustBuffer) -> RustBuffer {
    Ok(ret(&restore_session(core, arg_str(refresh_token))?))
});

export!(fn uniffi_nv_core_fn_method_core_user(core: &Core) -> RustBuffer {
    Ok(ret(&core.current_user()?))
});

export!(fn uniffi_nv_core_fn_method_core_refresh_token(core: &Core) -> RustBuffer {
    Ok(ret(&lock(&core.session).as_ref().map(|s| s.token.clone())))
});

export!(fn uniffi_nv_core_fn_method_core_sign_out(core: &Core) -> () {
    let old = lock(&core.session).take();
    if let Some(old) = old {
        core.with_service(|s| s.tokens.remove(&old.token));
    }
    Ok(())
});

export!(fn uniffi_nv_core_fn_method_core_set_token_listener(core: &Core, listener: u64) -> () {
    let old = lock(&core.token_listener).replace(Arc::new(TokenListenerRef::new(listener)));
    drop(old); // outside the lock: dropping frees the C# handle
    Ok(())
});

export!(fn uniffi_nv_core_fn_method_core_clear_token_listener(core: &Core) -> () {
    let old = lock(&core.token_listener).take();
    drop(old);
    Ok(())
});
